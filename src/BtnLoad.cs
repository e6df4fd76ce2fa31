/*
 * Button component whose isVisible reports the private isLoadDevice flag.
 */
using UnityEngine;


public class BtnLoad : MonoBehaviour
{

    public static BtnLoad btnLoad;

    bool isLoadDevice;

    void Start()
    {

    }

    void Update()
    {

    }

    public bool isVisible()
    {
        return isLoadDevice;
    }

}
