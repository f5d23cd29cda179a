/*
 * Fades a CanvasGroup panel in or out over half a second with an OutBack ease, switching its input
 * on or off right away.
 */
using UnityEngine;
using DG.Tweening;

public class TrocaPainel : MonoBehaviour
{
    public float fade;
    public CanvasGroup CG;

    public void MostrarPainel() {
        DOTween.To(() => CG.alpha, x => CG.alpha = x, 1, 0.5f).SetEase(Ease.OutBack);
        CG.interactable = true;
        CG.blocksRaycasts = true;
    }

    public void EsconderPainel() {
        DOTween.To(()=> CG.alpha, x=> CG.alpha = x, 0, 0.5f).SetEase(Ease.OutBack);
        CG.interactable = false;
        CG.blocksRaycasts = false;
    }
}
