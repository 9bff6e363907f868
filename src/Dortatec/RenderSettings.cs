/*
 * Holds scene render settings as serialized fields and copies each of them onto Unity's global
 * UnityEngine.RenderSettings, once in Awake and again whenever the inspector validates a change.
 * The class shares its name with the Unity type, so the global one must be written with its full
 * namespace throughout.
 */
using UnityEngine;

namespace Dortatec {
    public class RenderSettings : MonoBehaviour {
        public bool           m_fog          = false;
        public Color          m_fogColor     = Color.gray;
        public FogMode        m_fogMode      = FogMode.ExponentialSquared;
        public float          m_fogDensity   = 0.01f;
        /// <summary>
        /// The linear start and end distances apply only when m_fogMode is Linear, while
        /// m_fogDensity drives the exponential modes.
        /// </summary>
        public float          m_linearFogStart = 0f;
        public float          m_linearFogEnd = 300f;
        public Color          m_ambientLight = new Color( 0.2f, 0.2f, 0.2f, 1f );
        public Material       m_skyboxMaterial = null;
        public float          m_haloStrength = 0.5f;
        public float          m_flareStrength = 1f;
        public float          m_flareFadeSpeed = 3f;
        
        public void Awake() {
            UpdateRenderSettings();
        }
        
        /// <summary>
        /// OnValidate runs in the editor when a field changes, so edits appear without play mode;
        /// if several of these components exist, the last one to write wins.
        /// </summary>
        public void OnValidate() {
            UpdateRenderSettings();
        }
        
        private void UpdateRenderSettings() {
            UnityEngine.RenderSettings.fog = m_fog;
            UnityEngine.RenderSettings.fogColor = m_fogColor;
            UnityEngine.RenderSettings.fogMode = m_fogMode;
            UnityEngine.RenderSettings.fogDensity = m_fogDensity;
            UnityEngine.RenderSettings.fogStartDistance = m_linearFogStart;
            UnityEngine.RenderSettings.fogEndDistance = m_linearFogEnd;
            UnityEngine.RenderSettings.ambientLight = m_ambientLight;
            UnityEngine.RenderSettings.skybox = m_skyboxMaterial;
            UnityEngine.RenderSettings.haloStrength = m_haloStrength;
            UnityEngine.RenderSettings.flareStrength = m_flareStrength;
            UnityEngine.RenderSettings.flareFadeSpeed = m_flareFadeSpeed;
        }
    }
}
