/*
 * Counts play time and shows it in _timerTxt. It stays paused until LateStart reads the mode and
 * the maximum time from the scene's JogoController. In two-player games it counts down from that
 * maximum and, on reaching zero, asks JogoController.instance to move to the next turn; otherwise
 * it counts up from zero. Each frame it shows the time rounded to whole seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class _Timer : MonoBehaviour {

    public bool _isRegressive;
    public Text _timerTxt;

    bool _isPaused = true;

    float _tempoFloat;
    float _tempoFloatMax = 60.0f;

    public bool _IsPaused {
        get { return _isPaused; }
    }

    public float _TempoFloat {
        get { return _tempoFloat; }
    }

    // Use this for initialization
    void Start () {
    }

    public void LateStart() {
        JogoController jogo = FindObjectOfType<JogoController>();

        _isRegressive = jogo._IsTwoPlayers;
        _tempoFloatMax = jogo._TempoFloatMax;

        Debug.Log("_isRegressive :" + _isRegressive);

        if (_isRegressive) {
            _tempoFloat = _tempoFloatMax;
        } else {
            _tempoFloat = 0;
        }

        // "f0" rounds to no decimals, so for example 59.6 shows as 60.
        _timerTxt.text = _tempoFloat.ToString("f0");

        _isPaused = false;
    }
    
    // Update is called once per frame
    void Update () {

        if (!_isPaused) {
            if (_isRegressive) {

                // The countdown stops at zero, so SetNextPlayerTurn runs once per countdown until
                // _ResetRegressive restores the maximum.
                if (_tempoFloat > 0) {
                    _Regressive();
                } else {
                }
            } else {
                _Progressive();
            }
        }
    }

    void _Progressive() {
        _tempoFloat += Time.deltaTime;
        _timerTxt.text = _tempoFloat.ToString("f0");

        if (_tempoFloat <= 0) {
            _timerTxt.text = "0";
        }
    }

    void _Regressive() {
        _tempoFloat -= Time.deltaTime;
        _timerTxt.text = _tempoFloat.ToString("f0");

        if (_tempoFloat <= 0) {
            _timerTxt.text = "0";
            JogoController.instance.SetNextPlayerTurn();
        }
    }

    public void _ResetRegressive() {
        _tempoFloat = _tempoFloatMax;
    }

    public void _TogglePause() {
        _isPaused = !_isPaused;
    }

    public void Pause() {
        _isPaused = true;
    }

    public void UnPause() {
        _isPaused = false;
    }
}
