// Stand-in for TextMeshPro: text components that keep their text and style (their preferred size
// measured from the text's length and font size), font assets, and TMP_InputField, which takes
// typing from Input.inputString while it is selected.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextWrappingModes
    {
        NoWrap = 0,
        Normal = 1,
        PreserveWhitespace = 2,
        PreserveWhitespaceNoWrap = 3,
    }

    public class TMP_FontAsset : ScriptableObject
    {
    }

    public abstract class TMP_Text : Graphic
    {
        // A glyph is taken as half the font size wide, a line as 1.2 times it high.
        const float CharWidth = 0.5f, LineHeight = 1.2f;

        [SerializeField] string m_text = "";
        public float fontSize = 36;
        public float fontSizeMin = 18;
        public float fontSizeMax = 72;
        public bool enableAutoSizing;
        public bool richText = true;
        public TextWrappingModes textWrappingMode = TextWrappingModes.Normal;
        public TMP_FontAsset font;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }

        public void ForceMeshUpdate() { }

        public Vector2 GetPreferredValues() => GetPreferredValues(text);
        public Vector2 GetPreferredValues(float width, float height) => GetPreferredValues(text);
        public Vector2 GetPreferredValues(string text, float width, float height) => GetPreferredValues(text);

        public Vector2 GetPreferredValues(string text)
        {
            if (richText)
                text = Regex.Replace(text ?? "", "<[^<>]*>", "");
            string[] lines = (text ?? "").Split('\n');
            int longest = 0;
            foreach (string line in lines)
                longest = Math.Max(longest, line.Length);
            return new Vector2(longest * fontSize * CharWidth, lines.Length * fontSize * LineHeight);
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>
    /// Selected: focused, onSelect(text). While focused its Update takes Input.inputString: '\b'
    /// deletes the last character, printable ones are appended up to characterLimit (0: no limit),
    /// and '\n', '\r' or a Return / KeypadEnter press end the edit: unfocused, onEndEdit(text).
    /// Losing the selection while focused also ends the edit. As Unity's onFocusSelectAll, the
    /// text is all selected on focus, so the first key typed replaces it.
    /// </summary>
    public class TMP_InputField : MonoBehaviour, ISelectHandler, IDeselectHandler
    {
        [SerializeField] string m_Text = "";
        [SerializeField] TMP_FontAsset m_GlobalFontAsset;
        public TMP_Text textComponent;
        public int characterLimit;
        public bool richText = true;
        public bool onFocusSelectAll = true;
        public UnityEvent<string> onSelect = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        bool selectAll;

        public bool isFocused { get; private set; }

        // The text component shows the field's text.
        public string text
        {
            get => m_Text;
            set
            {
                m_Text = value ?? "";
                if (textComponent != null)
                    textComponent.text = m_Text;
            }
        }

        public TMP_FontAsset fontAsset
        {
            get => m_GlobalFontAsset;
            set
            {
                m_GlobalFontAsset = value;
                if (textComponent != null)
                    textComponent.font = value;
            }
        }

        public void OnSelect(BaseEventData eventData)
        {
            isFocused = true;
            selectAll = onFocusSelectAll;
            onSelect.Invoke(text);
        }

        public void OnDeselect(BaseEventData eventData)
        {
            if (isFocused)
                EndEdit();
        }

        void EndEdit()
        {
            isFocused = false;
            selectAll = false;
            onEndEdit.Invoke(text);
        }

        void Update()
        {
            if (!isFocused)
                return;
            bool enter = Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter);
            foreach (char ch in Input.inputString)
            {
                if (ch == '\n' || ch == '\r')
                {
                    enter = true;
                    break;
                }
                if (ch != '\b' && char.IsControl(ch))
                    continue;
                string t = selectAll ? "" : text;
                selectAll = false;
                if (ch == '\b')
                    t = t.Length > 0 ? t.Substring(0, t.Length - 1) : t;
                else if (characterLimit == 0 || t.Length < characterLimit)
                    t += ch;
                text = t;
            }
            if (enter)
                EndEdit();
        }
    }
}
