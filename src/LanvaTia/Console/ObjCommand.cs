/*
 * Debug console command that logs details of a GameObject found by name. Execute picks which print
 * helpers to run from the optional second argument, and each helper ends in PrintVariable, which
 * writes one 'name: value' log line per fact. The PrintVariable overload is chosen by the
 * argument's compile-time type, so enum values such as the Image type go through the object
 * overload.
 */
using System;
using LanvaTia.App.Core.ScreenManagement;

using UnityEngine;
using UnityEngine.UI;

namespace LanvaTia.Console
{
    internal class ObjCommand : DebugConsoleCommand
    {
        /// <summary>
        /// Catch-all overload; the value becomes text through string concatenation, so a null value
        /// prints as empty.
        /// </summary>
        public void PrintVariable(string name, object val)
        {
            Debug.Log(name + ": " + val);
        }

        public void PrintVariable(string name, int val)
        {
            Debug.Log(name + ": " + val);
        }

        public void PrintVariable(string name, Vector2 val)
        {
            Debug.Log(name + ": " + val);
        }

        public void PrintVariable(string name, Vector3 val)
        {
            Debug.Log(name + ": " + val);
        }

        public void PrintVariable(string name, Rect val)
        {
            Debug.Log(name + ": " + val);
        }

        /// <summary>
        /// Prints position data that every GameObject has; UI layout details come from
        /// PrintRectTransform.
        /// </summary>
        public void PrintTransform(Transform trans)
        {
            PrintVariable("trans.childCount", trans.childCount);
            PrintVariable("trans.localPosition", trans.localPosition);
            PrintVariable("trans.localScale", trans.localScale);
            PrintVariable("trans.position", trans.position);
        }

        /// <summary>
        /// Returns without output when the object's transform is not a RectTransform, because the
        /// caller passes the result of an 'as' cast.
        /// </summary>
        public void PrintRectTransform(RectTransform trans)
        {
            if(trans == null)
            {
                return;
            }

            PrintVariable("trans.anchoredPosition", trans.anchoredPosition);
            PrintVariable("trans.anchoredPosition3D", trans.anchoredPosition3D);
            PrintVariable("trans.anchorMax", trans.anchorMax);
            PrintVariable("trans.anchorMin", trans.anchorMin);
            PrintVariable("trans.offsetMax", trans.offsetMax);
            PrintVariable("trans.offsetMin", trans.offsetMin);
            PrintVariable("trans.pivot", trans.pivot);
            PrintVariable("trans.rect", trans.rect);
            PrintVariable("trans.sizeDelta", trans.sizeDelta);
        }

        public void PrintComponents(GameObject gameObject)
        {
            // GetComponents<Component> includes the Transform itself, so a live object always
            // lists at least one component.
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                PrintVariable("component", component.GetType().Name);
            }
        }

        public void PrintImageComponent(GameObject gameObject)
        {
            Image imageComponent = gameObject.GetComponent<Image>();
            // An object without an Image produces no output at all for the image option.
            if(imageComponent == null)
            {
                return;
            }

            PrintVariable("ImageType", imageComponent.type);
        }

        public void PrintChildNames(GameObject gameObject)
        {
            Transform trans = gameObject.transform;
            for(int childIndex = 0; childIndex < trans.childCount; ++childIndex)
            {
                Transform childTrans = trans.GetChild(childIndex);
                PrintVariable("child[" + childIndex + "]", childTrans.gameObject.name);
            }
        }

        /// <summary>
        /// Splits on spaces and drops empty pieces, so repeated spaces create no blank arguments,
        /// but an object name containing a space is split and args[0] holds only its first word.
        /// </summary>
        public override string[] ParseArgs(string argsStr)
        {
            string[] splitters = { " " };
            return argsStr.Split(splitters, StringSplitOptions.RemoveEmptyEntries);
        }

        public override void Execute(string[] args)
        {
            if(args.Length == 0)
            {
                return;
            }

            // GameObject.Find accepts a plain name or a hierarchy path; if nothing is found the
            // command ends without a message.
            GameObject obj = GameObject.Find(args[0]);
            if(obj == null)
            {
                return;
            }

            Transform trans = obj.transform;
            RectTransform rectTrans = obj.transform as RectTransform;
            bool hasArgs = args.Length > 1;
            bool isImageOnly = false;
            bool isChildNamesOnly = false;
            // With only a name, the basic print runs. Otherwise the second word selects: 'basic',
            // 'image' or 'cnames' run one part, 'all' runs all three, and any other word prints
            // nothing.
            bool isBasicPrint = !hasArgs;
            if(hasArgs)
            {
                bool isFullOption = args[1] == "all";
                isImageOnly = args[1] == "image" || isFullOption;
                isChildNamesOnly = args[1] == "cnames" || isFullOption;
                isBasicPrint = args[1] == "basic" || isFullOption;
            }
            
            if(isBasicPrint)
            {
                PrintTransform(trans);
                PrintRectTransform(obj.transform as RectTransform);
                PrintComponents(obj);
            }
            
            if(isImageOnly)
            {
                PrintImageComponent(obj);
            }

            if(isChildNamesOnly)
            {
                PrintChildNames(obj);
            }
        }

        public override string HelpInfo()
        {
            return
                "Prints object component information of a specific GameObject. \n1st Arg: Name of the object. \n2nd Arg: all, image (for image component info), cnames (for names of all child objects) or basic (for transform and list of components).";
        }
    }
}
