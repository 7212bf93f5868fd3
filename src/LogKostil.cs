using UnityEngine;

/// <summary>
/// Holds a CarEvacuation reference and a log array; its per-physics-step hook does nothing.
/// </summary>
public class LogKostil : MonoBehaviour
{
    CarEvacuation ce;
    public Rigidbody[] logs;
    // Start is called before the first frame update
    void Start()
    {
        ce = GetComponent<CarEvacuation>();
    }

    private void FixedUpdate()
    {
    }
}
