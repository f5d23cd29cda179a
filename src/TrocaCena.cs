/*
 * Loads the scene whose name the caller passes, for example from a UI button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TrocaCena : MonoBehaviour
{
    public void Trocacena(string nomeCena) {
        SceneManager.LoadScene(nomeCena);
    }
}
