using UnityEngine;
using UnityEngine.UI;

public class AnswerLetter : MonoBehaviour
{
    public Text LetterText;

    public Image Background;

    /// <summary>
    /// Metodo para somente configurar o texto
    /// </summary>
    /// <param name="letter">String cujo primeiro char sera exibido</param>
    public void SetLetter(string letter)
    {
        // Null or empty input is ignored, and the current text stays.
        if (string.IsNullOrEmpty(letter))
        {
            return;
        }
        // Only the first character is shown.
        LetterText.text = letter[0].ToString();
    }

    /// <summary>
    /// Torna transparente os campos de correspondente
    /// </summary>
    public void SetInvisible()
    {
        // Hides both the text and the background, but the object stays active and keeps its slot.
        LetterText.color = Color.clear;
        Background.color = Color.clear;
    }

}
