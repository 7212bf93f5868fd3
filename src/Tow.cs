/*
 * Each tow tip remembers the CarToEvacuate-tagged object touching it; any such object leaving
 * clears it.
 */
using UnityEngine;

public class Tow : MonoBehaviour
{
    public GameObject carToEvacuate;
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "CarToEvacuate")
        {
            carToEvacuate = other.gameObject;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "CarToEvacuate")
        {
            carToEvacuate = null;
        }
    }
}
