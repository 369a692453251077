/*
 * Loads the BattelBuffItem UI prefab once in Awake and hands it out through the static instance
 * set there.
 */
using UnityEngine;

public class BuffManager : MonoBehaviour
{
    private GameObject BuffIcon;
    private static BuffManager instance;

    public static BuffManager getInstance()
    {
        return instance;
    }
    private void Awake()
    {
        instance = this;
        BuffIcon = Resources.Load("Prefabs/UI/BattelBuffItem", typeof(GameObject)) as GameObject;
    }
    public GameObject GetBuffIcon()
    {
        return BuffIcon;
    }
}
