using UnityEngine.UI;

/// <summary>
/// The game's UI text: Set shows a text at once, TextOnEnable is shown each time the object is
/// enabled.
/// </summary>
public class TextExtender : Text
{
    public string TextOnEnable;

    void OnEnable()
    {
        if (TextOnEnable != null)
            text = TextOnEnable;
    }

    public void Set(string newText)
    {
        text = newText;
    }
}
