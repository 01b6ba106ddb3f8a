using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    public string sceneName = "PizzaGuy";


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Fires on release of the left mouse button, so holding it does not queue repeated loads.
        if (Input.GetKeyUp(KeyCode.Mouse0))
            SceneManager.LoadSceneAsync(sceneName);
    }
}
