/*
 * Hides the slider's fill object whenever the value is exactly 0 and shows it for any other value,
 * so an empty slider draws no fill.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanvaTia.Contexts.MainMenuScene.SettingLayer
{
[RequireComponent(typeof(Slider))]
public class SliderSmoother : MonoBehaviour
{
    [SerializeField]
    private GameObject _fillImage;

    private Slider _slider;

    void Start()
    {
        _slider = GetComponent<Slider>();
        
        _slider.onValueChanged.AddListener((value) =>
        {
            if (value == 0)
            {
                _fillImage.SetActive(false);
            }
            else
            {
                _fillImage.SetActive(true);
            }
            
        });
        
        // At start it only hides the fill for 0; for any other value the fill keeps its current
        // active state until the value changes.
        if (_slider.value == 0)
        {
            _fillImage.SetActive(false);
        }
    }

}
}
