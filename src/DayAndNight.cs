/*
 * Cycles sky tint, ambient light and one light's intensity over a repeating day. Update moves time
 * from -all_day_time up to all_day_time and uses its absolute value as a 0..1 brightness, so each
 * cycle runs bright, then dark, then bright again. While Paused is set, time stops.
 */
using UnityEngine;

public class DayAndNight : MonoBehaviour
{
    public Material skybox_mat;
    public float max_brightness = 128;
    public float min_brightness = 25;
    public Light GlobalLight;
    public float max_light = 1.2f;
    public float min_light = 0;
    public float all_day_time = 300;
    private float time = 0;
    private bool paused = false;

    public void SetValue(float value)
    {
        // Both values scale linearly between their limits. With the defaults, value 0.5 gives
        // brightness 76.5, which is a tint of about 0.3 per channel.
        float SkyBrightness = (max_brightness - min_brightness) * value + min_brightness;
        float LightIntensity = (max_light - min_light) * value + min_light;

        GlobalLight.intensity = LightIntensity;
        RenderSettings.skybox.SetColor("_Tint", new Color(SkyBrightness / 256, SkyBrightness / 256, SkyBrightness / 256));
        RenderSettings.ambientLight = new Color(SkyBrightness / 256, SkyBrightness / 256, SkyBrightness / 256);
    }

    public bool Paused
    {
        get { return paused; }
        set { paused = value; }
    }

    private void Start()
    {
         // Levels 6, 8 and 10 start at time 0, the darkest point of the cycle. Every other level
         // starts fully bright.
         time = (StaticData.CurrentLevel == 6 || StaticData.CurrentLevel == 8 || StaticData.CurrentLevel == 10) ? 0 : -all_day_time;
    }

    private void Update()
    {
        if (paused) return;

        time += Time.deltaTime;

        if (time >= all_day_time)
            time = -all_day_time;

        SetValue(Mathf.Abs(time) / all_day_time);
    }

}
