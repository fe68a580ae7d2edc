// Stand-in for the EasyFader screen fader. It draws nothing, so a fade is over at once.
using UnityEngine;

public static class EasyFader
{
    /// <summary>Fades to the colour, then sends the callback message to the target.</summary>
    public static void FadeIn(Color color, float time, string callback, GameObject target) => target.SendMessage(callback);
    public static void instanceStartFadeOut(Color color, float time) { }
}
