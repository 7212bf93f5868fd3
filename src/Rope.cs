/*
 * Draws a two-point line between two transforms, refreshing both ends every frame and hiding the
 * line once the ends are more than 5 units apart.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class Rope : MonoBehaviour
{
    public Transform startPosition;
    public Transform endPosition;
    [HideInInspector] public LineRenderer lr;
    Vector3[] positions;
    public float width = 0.05f;

    // Start is called before the first frame update
    void Start()
    {
        positions = new Vector3[2] { startPosition.position, endPosition.position };
        lr = GetComponent<LineRenderer>();
        lr.SetPositions(positions);
        lr.SetWidth(width, width);
    }

    // Update is called once per frame
    void Update()
    {
        positions = new Vector3[2] { startPosition.position, endPosition.position };
        lr.SetPositions(positions);

        // Example: ends 4 units apart keep the line drawn; at 5.1 units it is hidden until the
        // ends come back within 5.
        if ((Vector3.Distance(startPosition.position, endPosition.position) > 5.0f))
        {
            lr.enabled = false;
        }
        else
        {
            lr.enabled = true;
        }
    }
}
