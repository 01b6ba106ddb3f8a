using UnityEngine;



public class ShaderHelper : MonoBehaviour
{
    public Color ShadowTint;
    public float ShadowClip;

    public void UpdateShaderGlobals()
    {
        // These global names must match the properties the shaders read; renaming either side
        // silently stops the tint.
        Shader.SetGlobalColor("_ShadowCol", ShadowTint);
        Shader.SetGlobalFloat("_ShadowClip", ShadowClip);
    }

    // Start is called before the first frame update
    void Start()
    {
        
        UpdateShaderGlobals();
    }

   



    /// <summary>
    /// Runs on every inspector edit, so colour changes show without entering play mode.
    /// </summary>
    void OnValidate()
    {
        // This makes the update appear in the editor, 
        // even if you aren't playing the scene
        UpdateShaderGlobals();
    }

 
  

}
