/*
 * Adds a ToggleGroup helper that turns on one child toggle by position and turns off the rest.
 */
using UnityEngine.UI;
using UnityEngine;

namespace LanvaTia.Contexts.MainMenuScene.SettingLayer {
  public static class CustomExtensionMethods {

    public static void SetToggleOnAtIndex(this ToggleGroup toggleGroup, int activeIndex) {
      // Counts every child, including ones without a Toggle, so with children [label, toggleA,
      // toggleB] index 1 selects toggleA.
      var index = 0;
      foreach (Transform tf in toggleGroup.transform) {
        var toggle = tf.GetComponent<Toggle>();
        if (toggle != null) {
          if (index == activeIndex) {
            toggle.isOn = true;
          }
          else {
            toggle.isOn = false;
          }
        }

        index++;
      }
    }
  }
}
