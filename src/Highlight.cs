/*
 * Shows highlightColor for any Update that follows a SetHighLighted call made since the previous
 * Update. Otherwise it restores the material captured in Start. The flag is cleared after each
 * Update, so the highlight lasts only while calls keep arriving every frame.
 */
using UnityEngine;


[RequireComponent(typeof(Renderer))]
public class Highlight : MonoBehaviour
{
    public Material highlightColor;
    public Material defaultColor;
    public MeshRenderer renderer; 
    bool isHighlighted = false;

    // Start is called before the first frame update
    void Start()
    {
        renderer = GetComponent<MeshRenderer>();
        defaultColor = GetComponent<MeshRenderer>().material;

    }

    public void SetHighLighted()
    {
        isHighlighted = true;
    }

 

    // Update is called once per frame
    void Update()
    {
        if(isHighlighted)
        {
            GetComponent<MeshRenderer>().material = highlightColor;
        }
        else
        {
            GetComponent<MeshRenderer>().material = defaultColor;
        }

        // Cleared here so a highlight needs a fresh call each frame.
        isHighlighted = false;
    }
}
