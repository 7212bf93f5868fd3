/*
 * Demo controller for a 2D rain effect: each frame the arrow keys pan the main camera, and UI
 * callbacks push slider and toggle values into the rain script.
 */
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class DemoScript2D : MonoBehaviour
    {
        public RainScript2D RainScript;

        private void Start()
        {
        }

        private void Update()
        {
            Vector3 screenBottomLeft = Camera.main.ViewportToWorldPoint(Vector3.zero);
            Vector3 screenTopRight = Camera.main.ViewportToWorldPoint(Vector3.one);
            // World width seen by the camera; panning moves a tenth of it per second, so a 20-unit
            // view pans 2 units per second.
            float width = screenTopRight.x - screenBottomLeft.x;

            // for demo purposes allow the camera to move left and right to see the parallax
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                Camera.main.transform.Translate(Time.deltaTime * -(width * 0.1f), 0.0f, 0.0f);
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                Camera.main.transform.Translate(Time.deltaTime * (width * 0.1f), 0.0f, 0.0f);
            }
        }

        public void RainSliderChanged(float val)
        {
            RainScript.RainIntensity = val;
        }

        public void CollisionToggleChanged(bool val)
        {
            // -1 has every bit set and 0 has none.
            RainScript.CollisionMask = (val ? -1 : 0);
        }
    }
}
