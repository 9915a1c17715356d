/*
 * On Start, gives each child renderer's shared material the shader found under its current shader
 * name, keeping the old one when the lookup returns null.
 */
using UnityEngine;

public class ApplyShader : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // Passing true includes inactive children.
        var renderers = GetComponentsInChildren<Renderer>(true);
        foreach(var renderer in renderers)
        {
            Apply(renderer);
        }
	}

    private void Apply(Renderer renderer)
    {
        string name = renderer.sharedMaterial.shader.name;
        Shader shader = Shader.Find(name);
        if (shader != null)
        {
            renderer.sharedMaterial.shader = shader;
        }
    }

    // Update is called once per frame
    void Update () {
	    
	}
}
