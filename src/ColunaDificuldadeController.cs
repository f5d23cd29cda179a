using UnityEngine;

/// <summary>
/// Carries no fields or logic of its own.
/// </summary>
public class ColunaDificuldadeController : MonoBehaviour
{
    public ColunaDificuldadeController()
    {
    }


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
