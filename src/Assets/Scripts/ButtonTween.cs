using UnityEngine;
using DG.Tweening;

/// <summary>A button of the settings menu: slides out of the settings button and back.</summary>
public class ButtonTween : MonoBehaviour
{
    public float tweenTime = 0.3f;
    Vector2 openPosition;

    void Awake()
    {
        RectTransform rect = GetComponent<RectTransform>();
        openPosition = rect.anchoredPosition;
        rect.anchoredPosition = Vector2.zero;
    }

    public void MoveForward()
    {
        GetComponent<RectTransform>().DOAnchorPos(openPosition, tweenTime).SetEase(Ease.OutBack);
    }

    public void MoveBackward()
    {
        GetComponent<RectTransform>().DOAnchorPos(Vector2.zero, tweenTime).SetEase(Ease.InBack).OnComplete(OnMovedBack);
    }

    void OnMovedBack()
    {
        gameObject.SetActive(false);
    }
}
