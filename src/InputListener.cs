/*
 * Shows a hidden quit panel when Escape is pressed, using the CanvasGroup this object is required
 * to carry. Quit closes the application.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class InputListener : MonoBehaviour
{
    private CanvasGroup canvasGroup;

    void Start()
    {
        // The panel starts invisible and ignores clicks.
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The interactable check keeps Escape from reopening a panel that is already shown.
        if (Input.GetKeyDown(KeyCode.Escape) && !canvasGroup.interactable) {
            Debug.Log("Sair?");
            canvasGroup.alpha = 1;
            canvasGroup.blocksRaycasts = true;
            canvasGroup.interactable = true;
        }

    }

    public void Quit() {
        Application.Quit();
    }
}
