/*
 * Pickup that reacts only to colliders tagged WojiraMouth: it plays a sound, increases the
 * player's EMP charges and removes itself through DestroyWithFX, while DestroyFX supplies its
 * debris effect.
 */
using UnityEngine;

public class DORDANOR_EMPCrystal : DORDANOR_WrapTransform
{
    void OnTriggerEnter(Collider inCollider)
    {
        if (inCollider.tag != "WojiraMouth")
        {
            return;
        }

        SoundManager.instance.PlaySFX("Pickup - Purple Crystal");

        DORDANOR_Player.instance.IncreaseEMPCharges();

        DestroyWithFX();
    }

    public override void DestroyFX()
    {
        FigQuadDebrisManager.instance.AddQuadDebrisAtPosWithType(transform.position, 10, "EMPCrystalExplode");
    }
}
