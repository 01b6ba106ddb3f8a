/*
 * Endlessly fades the light to a random hue, keeping saturation and value, over a random duration
 * within changeTime. It then starts another fade from the colour it reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(Light))]
public class PartyLight : MonoBehaviour
{
    private Light light;
    public Vector2 changeTime = new Vector2(0.1f, 1f);
    // Start is called before the first frame update
    void Start()
    {
        light = GetComponent<Light>();
        StartCoroutine(ChangeLight());
    }

    IEnumerator ChangeLight()
    {
        Color oldColor = light.color;
        float h, s, v;
        Color.RGBToHSV(oldColor, out h, out s, out v);
        // Only the hue is re-rolled, so the brightness and saturation set in the editor stay.
        h = Random.Range(0f, 1f);

        Color newColor = Color.HSVToRGB(h, s, v);

        float t = 0;
        float total = Random.Range(changeTime.x, changeTime.y);
        // t advances one fixed step per fixed update, so a 0.5 s fade at 0.02 s takes 25 steps;
        // the assignment after the loop lands exactly on newColor.
        while (t < total)
        {
            yield return new WaitForFixedUpdate();
            t += Time.fixedDeltaTime;
            light.color = Color.Lerp(oldColor, newColor, t / total);
        }

        light.color = newColor;
        // A new coroutine is started for the next fade, and this one ends.
        StartCoroutine(ChangeLight());
        yield break;
    }


}
