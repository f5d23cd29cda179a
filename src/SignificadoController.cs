/*
 * Shows the meaning of a matched traffic sign on a fading panel while the game timer is paused.
 * MostrarSiginificado looks up the card name, pauses the timer, fades the panel in and starts a
 * coroutine. That coroutine hides the panel two seconds later. Hiding makes the panel ignore
 * input, resumes the timer and fades it out after the frame ends.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SignificadoController : MonoBehaviour
{
    public float fadeDuration;
    public Text significadoText;

    public CanvasGroup CG;
    [SerializeField] private _Timer timer;

    /// <summary>
    /// Keys match the sprite names placa01 to placa20, and an unknown name makes the lookup throw
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<string, string> placaSignificado = new Dictionary<string, string>() {
        {"placa01", "Área de Estacionamento"},
        {"placa02", "Cruzamento de vias"},
        {"placa03", "Deficientes Físicos"},
        {"placa04", "Curva acentuada esquerda"},
        {"placa05", "Duplo sentido circulação"},
        {"placa06", "Velocidade máxima permitida"},
        {"placa07", "Proibido sinal sonoro"},
        {"placa08", "Passagem escolar"},
        {"placa09", "Proibido parar/estacionar"},
        {"placa10", "Vire à direita"},
        {"placa11", "Lombada"},
        {"placa12", "Passagem obrigatória"},
        {"placa13", "Area com desmoronamento"},
        {"placa14", "Ciclista transite à esquerda"},
        {"placa15", "Exclusivo bicicletas"},
        {"placa16", "Animais selvagens"},
        {"placa17", "Pronto Socorro"},
        {"placa18", "Obras"},
        {"placa19", "Estacionamento para idosos"},
        {"placa20", "Proibido ultrapassar"}
    };

    void Start()
    {

    }

    IEnumerator MostrarPainel(string placa) {
        CG.DOFade(1, fadeDuration);
        // The panel stays for two seconds from the start of the fade-in, whatever fadeDuration is.
        yield return new WaitForSeconds(2f);
        EsconderSiginificado();
    }

        IEnumerator EsconderPainel() {
            yield return new WaitForEndOfFrame();
            // Fades to almost transparent; EsconderSiginificado has already turned off clicks.
            CG.DOFade(0.01f, fadeDuration);
        }

    public void MostrarSiginificado(string placa) {
        timer.Pause();
        significadoText.text = placaSignificado[placa];
        StartCoroutine(MostrarPainel(placa));
        CG.interactable = true;
        CG.blocksRaycasts = true;
    }
    public void EsconderSiginificado() {
        StartCoroutine(EsconderPainel());
        CG.interactable = false;
        CG.blocksRaycasts = false;
        timer.UnPause();
    }
}
