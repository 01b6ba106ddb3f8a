using UnityEngine;

public class Quit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame while held; Application.Quit has no effect inside the editor.
        if (Input.GetKey(KeyCode.Escape))
            Application.Quit();
    }
}
