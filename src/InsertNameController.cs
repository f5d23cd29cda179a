/*
 * Saves the typed name together with the rank position, final time and difficulty held in
 * GameManager, then loads the Placar scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InsertNameController : MonoBehaviour
{
    [SerializeField] private InputField inputName;
    public GameManager gameManager;
    public DataController datacontroller;

    private void Awake() {
        // Creates the shared singletons from prefabs when this scene opens first, so OnClickSalvar
        // can reach them.
        if (GameManager.instance == null) {
            Instantiate (gameManager);
        }

        if (DataController.instance == null) {
            Instantiate (datacontroller);
        }
    }

    public void OnClickSalvar() {
        int position = GameManager.instance._PlayerPosition;
        // The time is truncated to whole seconds before saving; for example, 12.9 becomes 12.
        int time = (int)GameManager.instance._PlayerFinalTime;
        int diff = GameManager.instance._DificuldadeVal;

        DataController.instance.SubmitRecordInRank(position, inputName.text, time, diff);

        SceneManager.LoadScene("Placar");
    }
}
