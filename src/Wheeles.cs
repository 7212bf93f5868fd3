/*
 * An empty behaviour: it declares no fields or messages at all.
 */
using UnityEngine;

public class Wheeles : MonoBehaviour
{
}
