/*
 * Shows a speech bubble that pops in and later shrinks away, holding either a sprite or a line of
 * text. Show first calls Setup, which shows the image when the string exactly matches a configured
 * name and the text otherwise. Show then reads the current game speed to time the animation: an
 * image stays up for the order-up lifetime, text for the pass-card lifetime. Hide only shrinks the
 * bubble.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using DG.Tweening;
using LanvaTia.App.Localization;
using LanvaTia.App.Core.Data;
using LanvaTia.TrickBasedCardGame;
using Hearts.Config;
using UnityEngine.UI;
using TMPro;

public class BubbleChatbox : MonoBehaviour
{
    [Inject]
    LocalizationManager _localization;

    [Inject]
    GameData _gameData;

    /// <summary>
    /// Maps a content string to a sprite; Setup compares names exactly and case-sensitively, and
    /// the first entry with a matching name wins.
    /// </summary>
    [System.Serializable]
    public class SuitRender
    {
        public string name;
        public Sprite sprite;
    }

    [SerializeField]
    List<SuitRender> listSuitRender;

    [SerializeField]
    Image image;

    [SerializeField]
    TextMeshProUGUI text;

    public void Show(string content)
    {
        Setup(content);

        // Timings come from the AnimationConfig entry for the current game speed setting, so the
        // same bubble runs faster or slower with that setting.
        var settingData = _gameData.GetGlobalData<GameSettingData>();
        var animationConfig = _gameData.GetGlobalData<AnimationConfig>();
        float timeAnim = animationConfig.speedAnim[settingData.gameSpeed].aiBubbleTime.timeAnim;
        float lifeTimeAnim = animationConfig.speedAnim[settingData.gameSpeed].aiBubbleTime.lifeTimePassCard;
        // Setup has already run, so this checks which kind of content it chose rather than a stale
        // state.
        if (image.gameObject.activeSelf)
        {
            lifeTimeAnim = animationConfig.speedAnim[settingData.gameSpeed].aiBubbleTime.lifeTimeOrderUp;
        }

        transform.DOScale(1f, timeAnim);
        // The DOTween delay counts from this call, not from the end of the scale-up, so the shrink
        // starts lifeTimeAnim seconds after Show begins.
        transform.DOScale(0f, timeAnim).SetDelay(lifeTimeAnim);
    }

    public void Show(Bid bid)
    {
        if (bid.tricks)
        {
            // Builds the text from the trick count and the rank's enum name; a pass uses a
            // localized string instead.
            Show("I bid " + bid.numberOfTricks + " " + bid.rankBid);
        }
        else
        {
            Show(_localization.GetString("passed_text"));
        }
    }

    public void Hide()
    {
        var settingData = _gameData.GetGlobalData<GameSettingData>();
        var animationConfig = _gameData.GetGlobalData<AnimationConfig>();
        float timeAnim = animationConfig.speedAnim[settingData.gameSpeed].aiBubbleTime.timeAnim;

        transform.DOScale(0f, timeAnim); 
    }

    public void Setup(string content)
    {
        for (int i = 0; i < listSuitRender.Count; i++)
        {
            // An exact match shows the sprite and returns early, so the text fallback below is
            // skipped.
            if (content == listSuitRender[i].name)
            {
                SetupImage(listSuitRender[i].sprite);
                return;
            }
        }
        
        image.gameObject.SetActive(false);
        text.gameObject.SetActive(true);
        text.text = content;
    }

    public void SetupImage(Sprite spr)
    {
        image.gameObject.SetActive(true);
        text.gameObject.SetActive(false);
        image.sprite = spr;
        // SetNativeSize resizes the image rect to the sprite's pixel size, so sprites of different
        // sizes each keep their own size.
        image.SetNativeSize(); 
    }
}
