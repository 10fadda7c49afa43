// A stand-in for the Unity engine's UI Text and UnityScript.Lang, not the engine.
namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
}

namespace UnityScript.Lang
{
    class Placeholder { } // only so that `using UnityScript.Lang;` compiles
}
