/*
 * A pump-updated label that moves along y at floatSpeed and fades out over fadeTime seconds, then
 * destroys its GameObject.
 */
using UnityEngine;
using System;

[Serializable]
public class DORDANOR_FloatingText : FigPumpObject 
{
    public FigSpriteLabel label;

    private float fadeTimer;
    private float cAlpha = 1;

    public float fadeTime = 2;
    public float floatSpeed = 5;

    void Start()
    {
        PumpRegister(UpdateType.Update);

        fadeTimer = fadeTime;

    }

    public override void PumpUpdate(float deltaTime)
    {
        base.PumpUpdate(deltaTime);

        // Alpha is the fraction of time left: with fadeTime 2 it is 1 at the start and 0.5 after
        // one second.
        label.color = new Color(label.color.r, label.color.g, label.color.b, fadeTimer / fadeTime);

        // Subtracting means a positive floatSpeed moves the text down the y axis.
        transform.position = new Vector3(transform.position.x, transform.position.y - floatSpeed * deltaTime, transform.position.z);

        fadeTimer -= deltaTime;

        if (fadeTimer <= 0)
        {
            Destroy(this.gameObject);
        }
        
    }
}
