/*
 * Keeps this loading object alive across scene loads; Start and Update do nothing.
 */
using UnityEngine;

public class UIMainLoading : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
