/*
 * Drives the game from standard input. After registering the built scenes and prefabs and loading
 * UIScene, it echoes each line and runs it as a command until input ends, World.quit is set or
 * "quit" is read. The first word picks the command, and the second, when given, names an active
 * object found with GameObject.Find. Unknown commands do nothing, and an exception is printed
 * without stopping the loop.
 */
using System;
using System.Globalization;
using UnityEngine;

// The host: loads the first scene, then plays the commands read from standard input, one a line.
class Program
{
    static void Main()
    {
        GameAssets.Register();
        World.LoadScene("UIScene");
        string line;
        while (!World.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            GameObject go = a.Length > 1 ? GameObject.Find(a[1]) : null;
            try
            {
                switch (a.Length > 0 ? a[0] : "")
                {
                    case "tap":
                        if (go.GetComponent<tk2dUIItem>())
                        {
                            go.GetComponent<tk2dUIItem>().Touch();
                        }
                        else
                        {
                            go.SendMessage("OnMouseDown");
                        }
                        break;
                    case "slide":
                        // The invariant culture makes "0.5" parse the same whatever the machine's
                        // locale.
                        go.GetComponent<tk2dUIScrollbar>().Value = float.Parse(a[2], CultureInfo.InvariantCulture);
                        break;
                    case "key":
                        World.PressKey(Enum.Parse<KeyCode>(a[1]));
                        World.Frame();
                        break;
                    case "mic":
                        Microphone.Listen(a.Length > 1 ? a[1] : null);
                        break;
                    case "wait":
                        World.Run(float.Parse(a[1], CultureInfo.InvariantCulture));
                        break;
                    case "show":
                        foreach (GameObject o in World.objects.FindAll(o => o.activeInHierarchy))
                        {
                            tk2dBaseSprite s = o.GetComponent<tk2dBaseSprite>();
                            TextMesh t = o.GetComponent<TextMesh>();
                            SpriteRenderer r = o.GetComponent<SpriteRenderer>();
                            // An object is skipped when its Renderer is disabled or its colour has
                            // zero alpha. The colour comes from the tk2d sprite, else the
                            // SpriteRenderer, else the TextMesh, else opaque white.
                            if (o.GetComponent<Renderer>() && !o.GetComponent<Renderer>().enabled || (s ? s.color : r ? r.color : t ? t.color : Color.white).a == 0)
                            {
                                continue;
                            }
                            Console.WriteLine("  " + o.name + (s ? " [" + s.spriteName + "]" : t ? " \"" + t.text + "\"" : ""));
                        }
                        break;
                    case "quit":
                        return;
                }
            }
            catch (Exception e)
            {
                // A missing or inactive name leaves go null, so "tap Foo" prints "no active object
                // Foo" and a bare "tap" prints "no active object named". Other failures print the
                // exception message.
                Console.WriteLine(go == null && e is NullReferenceException ? "no active object " + (a.Length > 1 ? a[1] : "named") : e.Message);
            }
        }
    }
}
