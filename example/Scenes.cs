using System;
using System.Collections.Generic;
using System.Reflection;
using Shapes2D;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds the scenes as the Unity scene files held them. Call Engine.Reset() first (or let
    /// SceneManager.LoadScene do it through Build).
    /// </summary>
    public static class Scenes
    {
        public const int Game = 0;
        public const int Demo = 1;

        /// <summary>
        /// The builder handed to SceneManager.SetBuilder: build index 1 is the demo, any other the game.
        /// </summary>
        public static void Build(int index)
        {
            if (index == Demo)
                BuildDemo();
            else
                BuildGame();
        }

        /// <summary>
        /// The game scene: camera, EventSystem, overlay canvas with the hyperlink popup and
        /// test_text, fonts and prefab templates, then Draw, whose Awake runs last with all of
        /// that assigned.
        /// </summary>
        public static Draw BuildGame()
        {
            MakeCamera(6.75f);
            new GameObject("EventSystem").AddComponent<EventSystem>();

            Canvas canvas = NewUI("Canvas", null).gameObject.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;

            // The popup's background is a sibling under the same canvas: SetText puts it just
            // below the text, both above the input fields.
            Image background = NewUI("hyperlink background", canvas.transform).gameObject.AddComponent<Image>();
            GameObject linkObject = NewUI("hyperlink", canvas.transform).gameObject;
            linkObject.SetActive(false);
            linkObject.AddComponent<TextMeshProUGUI>();
            HyperLink hyperlink = linkObject.AddComponent<HyperLink>();
            AsLoaded(hyperlink);
            hyperlink.backgroundImage = background;
            linkObject.SetActive(true);

            TMP_Text testText = NewUI("test_text", canvas.transform).gameObject.AddComponent<TextMeshProUGUI>();

            GameObject go = new GameObject("Draw");
            go.SetActive(false);
            Draw draw = go.AddComponent<Draw>();
            AsLoaded(draw);
            draw.world_canva = canvas;
            draw.hyperlink = hyperlink;
            draw.test_text = testText;
            draw.defaultfont = NewFont("default font");
            draw.japanfont = NewFont("japan font");
            draw.default_linewidth = 0.05f;
            draw.text_linewidth = 0.05f;
            draw.seq7_card = new int[7];
            draw.arena_hp = new int[2];
            draw.arena_mp = new int[2];
            draw.arena_newact = new int[2];
            draw.arena_player = new string[] { "", "" };

            // Prefab templates.
            GameObject shape = Engine.NewPrefab("shape");
            shape.AddComponent<Shape>();
            shape.AddComponent<BoxCollider>();
            draw.shape_prefab = shape;

            GameObject alien = Engine.NewPrefab("alien");
            AsLoaded(alien.AddComponent<AlienCharacter>());
            draw.alien_prefab = alien;

            // A glyph slot: the collider on the root, the sprite on a child, and a label rect that
            // AlienCharacter.UpdatePos moves in screen space.
            GameObject sprite = Engine.NewPrefab("sprite");
            AlienCharacter glyph = sprite.AddComponent<AlienCharacter>();
            AsLoaded(glyph);
            BoxCollider box = sprite.AddComponent<BoxCollider>();
            box.size = new Vector3(1, 1, 0.2f);
            glyph.box1 = box;
            GameObject spriteChild = new GameObject("sprite renderer");
            spriteChild.transform.SetParent(sprite.transform);
            glyph.sp = spriteChild.AddComponent<SpriteRenderer>();
            glyph.rect = NewUI("label", sprite.transform);
            draw.sprite_prefab = sprite;

            GameObject text = Engine.NewPrefab("text");
            RectTransform textRect = AddRect(text);
            textRect.pivot = new Vector2(0, 0);
            TMP_InputField field = text.AddComponent<TMP_InputField>();
            field.textComponent = NewUI("Text", text.transform).gameObject.AddComponent<TextMeshProUGUI>();
            draw.text_prefab = text;

            draw.back_prefab = Engine.NewPrefab("back").AddComponent<SpriteRenderer>();

            go.SetActive(true);
            return draw;
        }

        /// <summary>
        /// The demo scene: a dragging camera, a tap effect spawner, a pacman and the Test object.
        /// </summary>
        public static void BuildDemo()
        {
            // Test's puzzle goes to the log.
            Debug.unityLogger.logEnabled = true;
            Camera camera = MakeCamera(7.35f);
            camera.gameObject.AddComponent<DragCamera>();

            GameObject tap = Engine.NewPrefab("tap effect");
            Shape ring = tap.AddComponent<Shape>();
            ring.settings.shapeType = ShapeType.Ellipse;
            ring.settings.fillType = FillType.None;
            ring.settings.outlineSize = 1.6f;
            ring.settings.outlineColor = Color.white;
            TapEffect effect = tap.AddComponent<TapEffect>();

            GameObject demo = new GameObject("EffectDemo");
            demo.SetActive(false);
            demo.AddComponent<EffectDemo>().tapEffect = effect;
            demo.SetActive(true);

            GameObject pac = new GameObject("PacMan");
            pac.SetActive(false);
            pac.transform.position = new Vector3(-3, 0, 0);
            Shape body = pac.AddComponent<Shape>();
            body.settings.shapeType = ShapeType.Ellipse;
            body.settings.fillType = FillType.SolidColor;
            body.settings.fillColor = Color.yellow;
            body.settings.outlineColor = Color.black;
            pac.AddComponent<PacMan>();
            pac.SetActive(true);

            new GameObject("Test").AddComponent<Test>();
        }

        static Camera MakeCamera(float size)
        {
            GameObject go = new GameObject("Main Camera");
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0, 0, -10);
            Camera camera = go.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = size;
            return camera;
        }

        static TMP_FontAsset NewFont(string name)
        {
            TMP_FontAsset font = ScriptableObject.CreateInstance<TMP_FontAsset>();
            font.name = name;
            return font;
        }

        static RectTransform AddRect(GameObject go)
        {
            RectTransform rect = go.GetComponent<RectTransform>();
            return rect != null ? rect : go.AddComponent<RectTransform>();
        }

        static RectTransform NewUI(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            RectTransform rect = AddRect(go);
            if (parent != null)
                go.transform.SetParent(parent);
            return rect;
        }

        /// <summary>
        /// What Unity's scene loader gives a component's serialized fields that the scene left
        /// empty: public strings are "", public one-dimensional arrays are empty and public List
        /// fields are empty lists. Dictionaries, multi-dimensional arrays and lists of lists are
        /// not serialized, so they stay null.
        /// </summary>
        static void AsLoaded(Component component)
        {
            foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(component) != null)
                    continue;
                Type t = f.FieldType;
                if (t == typeof(string))
                    f.SetValue(component, "");
                else if (t.IsArray && t.GetArrayRank() == 1 && !t.GetElementType().IsGenericType)
                    f.SetValue(component, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && !t.GetGenericArguments()[0].IsGenericType)
                    f.SetValue(component, Activator.CreateInstance(t));
            }
        }
    }
}
