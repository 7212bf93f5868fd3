/*
 * In edit and play mode alike, it scrolls the renderer's material each frame by writing
 * _WaveOffset from the WaveSpeed vector, _WaveScale and time.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {
        
        void Update()
        {
            Renderer renderer = GetComponent<Renderer>();
            if (!renderer)
            {
                return;
            }

            // Because the shared material is changed, every renderer using it scrolls together.
            Material mat = renderer.sharedMaterial;
            if (!mat)
            {
                return;
            }

            Vector4 waveSpeed = mat.GetVector("WaveSpeed");
            float waveScale = mat.GetFloat("_WaveScale");
			float t = Time.time / 20f;

			// The offset grows linearly with time. Repeat wraps each component into [0, 1),
			// turning 2.3 into 0.3, so the written offset stays small.
			Vector4 offset = waveSpeed * (t * waveScale);
			Vector4 offsetClamped = new Vector4(
				Mathf.Repeat(offset.x, 1.0f), 
				Mathf.Repeat(offset.y, 1.0f), 
				Mathf.Repeat(offset.z, 1.0f), 
				Mathf.Repeat(offset.w, 1.0f)
			);

            mat.SetVector("_WaveOffset", offsetClamped);
        }
    }
}
