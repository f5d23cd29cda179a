using System.Collections.Generic;
using UnityEngine;

public class AnswerContainer : MonoBehaviour
{
    public AnswerLetter AnswerLetterPrefab;

    public List<AnswerLetter> Letters;

    private string _word;

    private int _correct;

    KeyBoard _keyboard;

    /// <summary>
    /// Configura a palavra escolhida e resolve o visual
    /// </summary>
    /// <param name="word">Palavra String escolhida</param>
    public void SetWord(string word)
    {
        // Found on first use and kept afterwards.
        if (_keyboard == null)
        {
            _keyboard = FindObjectOfType<KeyBoard>();
        }

        // Every key is enabled again for the new word.
        _keyboard.ResetKeys();
        _word = word;
        _correct = 0;

        //Estou limpando a arvore de elementos em Letters para que nao exista problema a escolher outra palavra 
        if (Letters == null)
            Letters = new List<AnswerLetter>();
        else
        {
            // Destroy takes effect at the end of the frame, but the entries leave the list right
            // away.
            while (Letters.Count > 0)
            {
                Destroy(Letters[0].gameObject);
                Letters.RemoveAt(0);
            }
        }

        //gero os objetos e os armazeno em Letters
        for (int i = 0; i < word.Length; i++)
        {
            // One slot per character, so an index in Letters always matches the same index in the
            // word, which Guess relies on.
            AnswerLetter letter = Instantiate<AnswerLetter>(AnswerLetterPrefab, transform);
            Letters.Add(letter);

            //configuro o nome
            letter.SetLetter("_");

            //caso tenha algum caractere de espaco em branco o deixo invisivel (e conto como sendo acerto)
            string s = word[i].ToString();
            // Spaces count as already guessed so _correct can reach the word length; "AB CD"
            // starts at 1 and needs 4 more.
            if (s.Equals(" "))
            {
                _correct++;
                letter.SetInvisible();
            }
        }
    }

    /// <summary>
    /// Caso letter esteja presente entao os campos de correspondencia serao revelados
    /// </summary>
    /// <param name="letter">Caractere escolhido na string</param>
    public void Guess(string letter)
    {
        // The comparison is exact and case-sensitive; ForcaManager upper-cases the words.
        int foundOnWord = 0;

        //percorrendo cada caractere da palavra procurando se existe letra
        for (int i = 0; i < _word.Length; i++)
        {
            string s = _word[i].ToString();

            //caso sim entao ativo a visibilidade do campo
            if (letter.Equals(s))
            {
                Letters[i].SetLetter(s);
                foundOnWord++;
            }
        }

        //se o jogador errou entao o contador de erros do ForcaManager sera incrementado
        if (foundOnWord == 0)
        {
            // A guess that matches nothing counts as one mistake.
            ForcaManager.Instance.OnPlayerMistake();
        }
        else
        {
            // Every occurrence counts, so guessing A in "CASA" adds 2.
            _correct += foundOnWord;

            //caso tenha finalizado o jogo entao sera chamado o metodo de vitoria
            if (_word.Length == _correct)
            {
                ForcaManager.Instance.OnPlayerWin();
            }
        }
    }
}
