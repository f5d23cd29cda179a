    /// <summary>
    /// Enums shared by the game. Difficulty names match across the enums, so GameManager maps a
    /// difficulty to its timer and card count by name.
    /// </summary>
    public enum _calmetecColors
    {
        laranja = 1, azul, verde
    }
    public enum _dificuldadeEnum
    {
        facil = 0, medio, dificil
    }

    public enum _dificuldadeTimerEnum
    {
        facil = 60, medio = 30, dificil = 10
    }

    public enum _dificuldadeQuantidadeCartas
    {
        facil = 12, medio = 16, dificil = 20
    }


    public enum _tipoDeJogoEnum
    {
        porTempo = 0, doisJogadores = 1
    }
