/*
 * Opening gameplay step in which the player presses a button to crack an egg before play begins.
 * Start stops the music, routes controls to the egg and reduces the HUD to one "Crack Egg" button.
 * Each press removes one HP and shows a damage frame. At zero it plays the break effects, hands
 * camera and controls to the player, activates the spawner and the player, unpauses the game and
 * destroys the egg.
 */
using UnityEngine;

public class DORDANOR_Egg : FigInputResponder
{
    public bool debugSkip;

    public DORDANOR_Spawner spawner;
    public DORDANOR_Player player;
    public FigSprite sprite;
    public FigTween tween;

    public GameObject debrisObject;

    /// <summary>
    /// Four presses crack the egg, and damageStateNum sets how many break frames are shown on the
    /// way.
    /// </summary>
    float HP = 4;
    int damageStateNum = 3;
    float maxHP = 4;
    // Use this for initialization
    public void Start()
   {
        SoundManager.instance.StopMusic(1.0f);

        DORDANOR_HUDManager.instance.AssignControlsTarget(this);
        DORDANOR_HUDManager.instance.SetCutsceneMode(false);
        DORDANOR_HUDManager.instance.HideGameplayHUD();
        DORDANOR_HUDManager.instance.HideDPAD();
        DORDANOR_HUDManager.instance.HideButtonB();
        DORDANOR_HUDManager.instance.SetButtonALabel("Crack Egg");

        if (debugSkip)
        {
            HP = 0;
            // Starting from HP 0, this press takes HP to -1 and runs the finishing branch at once;
            // the null button is fine because ButtonPress never reads it.
            ButtonPress(string.Empty, null);
        }
    }
        

    public override void ButtonPress(string inID, FigButton inButton)
    {
        HP -= 1;

        SoundManager.instance.PlaySFX("Worm - Egg Break");

        if (HP <= 0)
        {
            SoundManager.instance.PlaySFX("Worm - Egg Break End");

            //Dont play if in low quality
            if (FigQualityManager.instance.currentQuality >= FigQualityManager.Quality.Med)
            {
                SoundManager.instance.PlaySFX("Vehicle - Explosion");
            }

            sprite.SetAnimWithName("Explode", false);
            DORDANOR_FXManager.instance.Play("Explosion", transform.position);

            //Dont play if in low quality
            if (FigQualityManager.instance.currentQuality >= FigQualityManager.Quality.Med)
            {
                for (int i = 0; i < 10; i++)
                {
                    GameObject _debris = (GameObject)Instantiate(debrisObject, transform.position, Quaternion.identity);
                    DORDANOR_WrapTransform _wrapt = _debris.GetComponent<DORDANOR_WrapTransform>();

                    // Mathf.Round(Random.value) yields 0 or 1, so each piece uses "WojiraEgg0" or
                    // "WojiraEgg1".
                    _debris.GetComponent<FigSprite>().SetAnimWithName("WojiraEgg" + Mathf.Round(Random.value), true);

                    // The integer Random.Range excludes its max, so xSpeed is 0 to 14 before the
                    // random sign flip; spin runs against the direction of travel at 8 times the
                    // speed, and ySpeed is 10 to 14.
                    _wrapt.xSpeed = Random.Range(0, 15);
                    _wrapt.xSpeed *= Random.value < 0.5f ? 1 : -1;
                    _wrapt.spin = _wrapt.xSpeed * -8;
                    _wrapt.ySpeed = Random.Range(10, 15);
                    _wrapt.bounciness = 0;
                }
            }

            DORDANOR_PlayerCamera.instance.zoomTo = 1.0f;
            DORDANOR_PlayerCamera.instance.targetObj = player.transform;
            DORDANOR_PlayerCamera.instance.smoothFollow = false;

            spawner.active = true;

            
            DORDANOR_HUDManager.instance.ShowGameplayHUD();
            DORDANOR_HUDManager.instance.AssignControlsTarget(player);

            player.active = true;

            FigGame.instance.UnpauseGame();

            //destroy object
            Destroy(this.gameObject, 0.5f);
        }
        else
        {
            // Frame index is ceil((1 - HP/maxHP) * 3): HP 3 gives ceil(0.75) = "Break1", HP 2
            // gives ceil(1.5) = "Break2" and HP 1 gives ceil(2.25) = "Break3".
            sprite.SetAnimWithName("Break" + Mathf.Ceil((1 - (HP / maxHP)) * damageStateNum), false);
            tween.PlayEvent("Wiggle");
        }
    }
}
