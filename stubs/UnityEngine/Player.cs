// Stand-in for the Unity player: what the start program and the tests use to load the build list,
// run game time, give clicks and keys, and read what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>Ends every object, then loads scene 0 of the given build list.</summary>
        public static void Boot(params Action[] buildList)
        {
            foreach (GameObject o in Engine.objects.Where(o => o.transform.parent == null).ToList()) Engine.DestroyNow(o);
            Engine.routines.Clear();
            Engine.invokes.Clear();
            Engine.destroyQueue.Clear();
            Engine.frame = 0;
            Engine.sceneToLoad = -1;
            Engine.quit = false;
            Input.pointed = null;
            Engine.scenes = buildList.ToList();
            Engine.Load(0);
        }

        /// <summary>The placeholder sprite, left out of what the screen shows.</summary>
        public static readonly Sprite Blank = new Sprite("blank");

        public static bool HasQuit => Engine.quit;

        /// <summary>A prefab is an object that no scene holds: finds and physics don't see it.</summary>
        public static GameObject Prefab(GameObject original)
        {
            foreach (GameObject o in original.Subtree())
            {
                o.prefab = true;
                Engine.objects.Remove(o);
            }
            return original;
        }

        public static void Run(float seconds)
        {
            for (int i = Engine.Frames(seconds); i > 0 && !Engine.quit; i--) Engine.Frame();
        }

        /// <summary>One frame with a click at a world point.</summary>
        public static void Click(Vector2 point) => Give(point, null);

        /// <summary>One frame with a click on a UI object; the pointer lies at its position.</summary>
        public static void Click(GameObject ui) => Give(ui.transform.position, ui);

        static void Give(Vector3 position, GameObject ui)
        {
            Input.mousePosition = position;
            Input.pointed = ui;
            Input.click = true;
            Engine.Frame();
        }

        /// <summary>One frame in which the key is let go.</summary>
        public static void Key(KeyCode key)
        {
            Input.key = key;
            Engine.Frame();
        }

        /// <summary>The active UI objects, each with the id that Find takes: its name, with #n after
        /// it when several share the name.</summary>
        public static List<(string id, GameObject ui)> Interface()
        {
            List<GameObject> shown = Engine.objects.Where(o => o.Live && (o.GetComponent<Graphic>() || o.GetComponent<Button>())).ToList();
            return shown.Select(o =>
            {
                List<GameObject> same = shown.Where(s => s.name == o.name).ToList();
                return (same.Count > 1 ? o.name + "#" + (same.IndexOf(o) + 1) : o.name, o);
            }).ToList();
        }

        public static GameObject Find(string id) => Interface().FirstOrDefault(e => e.id == id).ui;

        public static string Screen()
        {
            StringBuilder s = new StringBuilder();
            Camera cam = Camera.main;
            s.Append("scene " + Engine.activeScene);
            if (cam) s.Append(", camera " + (Vector2)cam.transform.position + " size " + Mathf.Format(cam.orthographicSize));
            s.AppendLine();
            foreach (var group in Engine.objects.Where(o => o.Live && o.GetComponent<SpriteRenderer>())
                         .GroupBy(o => o.name + " " + o.GetComponent<SpriteRenderer>().color))
                s.AppendLine("  sprite " + group.Key + " at " + string.Join(" ", group.Select(o => (Vector2)o.transform.position)));
            foreach (var (id, ui) in Interface())
            {
                s.Append("  ui " + id);
                if (ui.GetComponent<Text>() is Text text && text) s.Append(" \"" + text.text + "\" font " + text.font?.name + (text.color == Color.white ? "" : " colour " + text.color));
                if (ui.GetComponent<Image>() is Image image && image)
                    s.Append((image.color == Color.white ? "" : " colour " + image.color) + (image.sprite && image.sprite != Blank ? " sprite " + image.sprite.name : ""));
                if (ui.GetComponent<RawImage>() is RawImage raw && raw) s.Append(" texture " + raw.texture?.name);
                if (ui.GetComponent<Button>() is Button button && button && !button.interactable) s.Append(" (disabled)");
                if (ui.GetComponent<CanvasGroup>() is CanvasGroup group && group) s.Append(" alpha " + Mathf.Format(group.alpha));
                if (Mathf.Format(ui.transform.localScale.x) != "1") s.Append(" scale " + Mathf.Format(ui.transform.localScale.x));
                s.AppendLine();
            }
            foreach (AudioSource audio in Engine.objects.Where(o => o.Live).Select(o => o.GetComponent<AudioSource>()).Where(a => a && a.isPlaying))
                s.AppendLine("  music " + audio.clip?.name + (audio.mute ? " (muted)" : ""));
            return s.ToString();
        }
    }
}
