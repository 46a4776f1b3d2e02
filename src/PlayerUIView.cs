/*
 * Shows one player's name, avatar, score, dealer icon and solo or partner styling, plus chat
 * bubbles, and plays DOTween effects for score changes and turn start. SetScore stores the real
 * score and, for reset or trick-won types, writes it to the label; trick-won also pulses the score
 * group. GetScoreAtStep interpolates between the stored and displayed scores. OnPlayerTurnEffect
 * fades in a highlight, pulses the avatar and sweeps a shader offset on a per-instance material
 * created in Start. StopPlayerTurnEffect fades the highlight out and disables both images
 * afterwards.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using LanvaTia.TrickBasedCardGame;

public class PlayerUIView : MonoBehaviour
{
    /// <summary>
    /// Static, so every view shares this solo score-background color, while the partner color is
    /// set per instance.
    /// </summary>
    public static Color _colorSolo = new Color32(77, 175, 34, 255);
    [SerializeField] Color _colorPartner;

    [SerializeField] Sprite _sprBorderSolo;
    [SerializeField] Sprite _sprBorderPartner;
    [SerializeField] Image _avatarBorder;

    [SerializeField] GameObject _iconDealer;
    [SerializeField] GameObject _groupScore;
    [SerializeField] GameObject _groupAvatar;

    [SerializeField] Image _imgScore;
    [SerializeField] TextMeshProUGUI _txtScore;
    [SerializeField] TextMeshProUGUI _txtName;
    [SerializeField] Image _imgAvatar;

    [SerializeField] Image _imgmAvatarBorderHighlight;
    [SerializeField] Image _imgAvatarBorderEffect;
    [SerializeField] Material _matAvatarBorderEffect;

    [SerializeField] BubbleChatbox bubbleChatbox;

    /// <summary>
    /// _currentScore is the last value given to SetScore, _visualScore is what the label shows;
    /// they differ only after a SHOOT_THE_MOON call.
    /// </summary>
    int _currentScore;
    int _visualScore;

    string _playerName = string.Empty;
    TrickPlayer _player;

    void Start()
    {
        // An instance copy, so the shader offset changed in OnPlayerTurnEffect affects only this
        // view and not the shared material asset.
        _imgAvatarBorderEffect.material = new Material(_matAvatarBorderEffect);
        // Reapplies a name that Setup stored before Start ran.
        _txtName.text = _playerName;
    }

    public void SetPlayer(TrickPlayer player)
    {
        _player = player;
    }

    public void Setup(string playerName, Sprite avatar, bool isShowAvatarAndName)
    {
        _playerName = playerName;
        _txtName.text = _playerName;
        _imgAvatar.sprite = avatar;
        _imgAvatar.enabled = true;
        // Hiding the avatar group also disables OnPlayerTurnEffect, which returns early while the
        // group is inactive.
        _groupAvatar.gameObject.SetActive(isShowAvatarAndName);
        _txtName.gameObject.SetActive(isShowAvatarAndName);
    }

    public void SetBid(string bid)
    {
    }

    public void SetScore(int score, LanvaTia.TrickBasedCardGame.Team.ScoreType type)
    {
        _currentScore = score;

        // SHOOT_THE_MOON stores the score but leaves the label unchanged.
        if (type == LanvaTia.TrickBasedCardGame.Team.ScoreType.RESET)
        {
            SetScoreText(score);
        }
        else if (type == LanvaTia.TrickBasedCardGame.Team.ScoreType.TRICK_WON)
        {
            SetScoreText(score, true);
        }
        else if (type == LanvaTia.TrickBasedCardGame.Team.ScoreType.SHOOT_THE_MOON)
        {
        }
    }

    public void SetScoreText(int score, bool effect = false)
    {
        _visualScore = score;
        _txtScore.text = _visualScore.ToString();

        if (effect)
        {
            ZoomScoreEffect();
        }
    }

    public void SetSoloMode(bool isSolo)
    {
        if (isSolo)
        {
            // Tint applies only if the score group has an Image; the border sprite is swapped
            // either way.
            var image = _groupScore.GetComponent<Image>();
            if (image != null)
            {
                image.color = _colorSolo;
            }

            _avatarBorder.sprite = _sprBorderSolo;
        }
        else
        {
            var image = _groupScore.GetComponent<Image>();
            if (image != null)
            {
                image.color = _colorPartner;
            }

            _avatarBorder.sprite = _sprBorderPartner;
        }
    }

    public void SetDealer(bool isDealer)
    {
        _iconDealer.gameObject.SetActive(isDealer);
    }

    public void ZoomScoreEffect()
    {
        Sequence scoreEffectSeq = DOTween.Sequence();
        // Four 0.2 s steps chain to 0.8 s: overshoot to 1.5, dip to 0.95, rebound to 1.2, settle
        // at 1.0.
        scoreEffectSeq.Append(_groupScore.transform.DOScale(1.5f, 0.2f));
        scoreEffectSeq.Append(_groupScore.transform.DOScale(0.95f, 0.2f));
        scoreEffectSeq.Append(_groupScore.transform.DOScale(1.2f, 0.2f));
        scoreEffectSeq.Append(_groupScore.transform.DOScale(1.0f, 0.2f));
    }

    public void OnPlayerTurnEffect()
    {
        if (!_groupAvatar.gameObject.activeSelf)
            return;

        _imgmAvatarBorderHighlight.enabled = true;
        // The highlight starts fully transparent so the first step of highlightEffectSeq can fade
        // it in.
        _imgmAvatarBorderHighlight.color = new Color(1, 1, 1, 0);

        string propName = "_TexCoord_Offset";
        _imgAvatarBorderEffect.enabled = true;
        // The offset starts at 1; Join starts its tween to -1 together with the avatar pulse,
        // after the 0.1 s fade, so the sweep runs from 0.1 s to 1.1 s.
        _imgAvatarBorderEffect.material.SetFloat(propName, 1);
        Sequence showEffectSeq = DOTween.Sequence();
        showEffectSeq.Append(_groupAvatar.transform.DOScale(new Vector3(1.2f, 1.2f, 1.0f), 0.2f));
        showEffectSeq.Append(_groupAvatar.transform.DOScale(Vector3.one, 0.2f));

        Sequence highlightEffectSeq = DOTween.Sequence();
        highlightEffectSeq.Append(_imgmAvatarBorderHighlight.DOColor(new Color(1, 1, 1, 1), 0.1f));
        highlightEffectSeq.Append(showEffectSeq);
        highlightEffectSeq.Join(_imgAvatarBorderEffect.material.DOFloat(-1.0f, propName, 1.0f));
    }

    public void StopPlayerTurnEffect()
    {
        // Both images are disabled only after the 0.2 s fade finishes.
        _imgmAvatarBorderHighlight.DOColor(new Color(1, 1, 1, 0), 0.2f).OnComplete(OnHideAvatarEffect);
    }

    void OnHideAvatarEffect()
    {
        _imgAvatarBorderEffect.enabled = false;
        _imgmAvatarBorderHighlight.enabled = false;
    }

    public Image GetImgScore()
    {
        return _imgScore;
    }

    public string GetPlayerName()
    {
        return _txtName.text;
    }

    public int GetScoreAtStep(int step, int totalStep)
    {
        // Worked example: current 10, visual 4, step 1 of 2 gives scale 0.5, diff 3.0, result 7;
        // the int cast truncates toward zero, and step equal to totalStep returns the current
        // score.
        float scale = step / (float)totalStep;
        float diff = (_currentScore - _visualScore) * scale;
        return (int)diff + _visualScore;
    }

    public int GetScore()
    {
        return _currentScore;
    }

    public void ShowBubbleChatbox(string content)
    {
        // The bubble is optional; without one, both overloads do nothing.
        if (bubbleChatbox != null)
        {
            bubbleChatbox.Show(content);
        }
    }

    public void ShowBubbleChatbox(Bid bid)
    {
        if (bubbleChatbox != null)
        {
            bubbleChatbox.Show(bid);
        }
    }
}
