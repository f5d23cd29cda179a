/*
 * Toggles this object's active state on each click.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBlockClick : MonoBehaviour
{
   public void OnClickToggleActive() {
        gameObject.SetActive(!gameObject.activeSelf);
   }
}
