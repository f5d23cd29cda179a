using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class KeyBoard : MonoBehaviour {

    [SerializeField]
    private InputField inputField;

    public Key KeyPrefab;

    public GameObject backspaceChars;

    public Key[] Keys;

    public string Letters;

    /// <summary>
    /// A geração dos componentes pode ser feita sem um menu de contexto, porem este codigo eh um exemplo de como isso poderia ser feito no editor
    /// </summary>
    [ContextMenu("Setup")]
    private void Setup()
    {
        // Run from the component's context menu in the editor; it rebuilds one key per character
        // of Letters.
        if (KeyPrefab == null)
        {
            Debug.LogWarning("Cannot setup script if KeyPrefab is null.");
            return;
        }
        else if (string.IsNullOrEmpty(Letters))
        {
            Debug.LogWarning("Cannot setup script if there is no letters.");
            return;
        }

        // DestroyImmediate is used because this runs in edit mode, where Destroy is not allowed.
        if (Keys.Length > 0)
        {
            for (int i = 0; i < Keys.Length; i++)
            {
                if (Keys[i] != null)
                {
                    DestroyImmediate(Keys[i].gameObject);
                }
            }
        }

        Keys = new Key[Letters.Length];

        for (int i = 0; i < Letters.Length; i++)
        {
            char letter = Letters[i];

            Keys[i] = Instantiate<Key>(KeyPrefab, transform);
            Keys[i].SetLetter(letter, this);

            // em caso do espaco em branco utilizar a sprite relativa ao backspace do teclado
            if (letter == " "[0])
            {
                // A space in Letters becomes the backspace key.
                Keys[i].name = "Key_" + "Backspace".ToUpper();

                // The icon goes under the key's third child, so the prefab needs at least three
                // children.
                Instantiate<GameObject>(backspaceChars, Keys[i].transform.GetChild(2));
            }
            else
            {
                Keys[i].name = "Key_" + Letters[i].ToString().ToUpper();
            }
        }
    }

    /// <summary>
    /// Devido a este codigo ser utilizado no evento de give back das teclas fica mais simples resetar todo o input do que colocar
    /// mais uma excecao no código
    /// </summary>
    public void ResetKeys()
    {
        // Called by AnswerContainer.SetWord for each new word; every entry in Keys must be
        // non-null.
        for (int i = 0; i < Keys.Length; i++)
        {
            Keys[i].Available = true;
        }
    }

    /// <summary>
    /// Insere a letra no campo de texto ou, no caso do espaco em branco, apaga o ultimo caractere.
    /// Tambem poderia ser levado em consideracao separar esse método do jogo para que o teclado nao
    /// fique dependendo da cena, por exemplo. Poderia tambem ser usado um evento em C# com a Action keyword,
    /// porem neste exemplo eh necessario apenas o Event do Button
    /// </summary>
    public void UseLetter(string letter)
    {
        // A space deletes the last character, and an empty field is left as it is.
        if (letter.Equals(" "))
        {
            if (inputField.text.Length > 0)
            {
                inputField.text = inputField.text.Remove(inputField.text.Length - 1);
            }
        }
        else if (inputField.text.Length < 6)
        {
            // Other letters are appended only while fewer than 6 characters are present, so the
            // field holds at most 6.
            inputField.text = inputField.text + letter.ToUpper();
        }
    }
}
