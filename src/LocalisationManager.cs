using UnityEngine;

public class LocalisationManager: MonoBehaviour
{
    private static LocalisationManager instance;

    // Use this for initialization
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void Setup()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
