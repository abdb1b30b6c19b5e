/*
 * Each frame, sets the material's _GlowColorMult to a colour swinging between colorA and colorB;
 * with speed 0.5 each sweep takes two seconds.
 */
using UnityEngine;
using Common;

public class GlowColorAnimation : MonoBehaviour
{
    public Color colorA;
    public Color colorB;
    public float speed;
    public Material glowMaterial;
    void Update()
    {
        Color lerpedColor = Color.Lerp(colorA, colorB, Mathf.PingPong(Time.time * speed, 1));
        glowMaterial.SetColor("_GlowColorMult", lerpedColor);
    }
}
