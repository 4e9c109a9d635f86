/*
 * Highlights exactly one red sphere in a row by hiding all of them and showing the one requested.
 */
using UnityEngine;

public class SphereBar : MonoBehaviour
{
    public static SphereBar instance = null;
    
    public GameObject[] spheresRed;
    public GameObject[] spheresEmpty;

    void Start() {
    }


    void Awake()
    {
        instance = this;

        foreach (GameObject go in spheresRed)
            go.SetActive(false);

        // Requires at least one entry; the first sphere starts lit.
        spheresRed[0].SetActive(true);
    }


    void Update() {

    }

    public void Activate(int pos)
    {
        foreach (GameObject go in spheresRed)
            go.SetActive(false);

        spheresRed[pos].SetActive(true);
    }

}
