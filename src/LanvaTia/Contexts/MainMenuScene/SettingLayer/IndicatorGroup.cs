using UnityEngine;
using UnityEngine.UI;

namespace LanvaTia.Contexts.MainMenuScene.SettingLayer
{
  /// <summary>
  /// A row of dots under the toggle group, one per choice; only the dot of the chosen index is on.
  /// </summary>
  public class IndicatorGroup : MonoBehaviour
  {
    [SerializeField]
    private ToggleGroup _toggleGroup;

    [SerializeField]
    private Toggle _dotPrefab;

    public void Setup(int count) {
      for (var i = 0; i < count; i++) {
        Instantiate(_dotPrefab, _toggleGroup.transform);
      }
    }

    public void SetActiveIndex(int index) {
      _toggleGroup.SetToggleOnAtIndex(index);
    }
  }
}
