using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the Unity player's part for the scripts. It registers the build's scenes, loads
/// scene 0 and plays one frame of 0.02 s a line of standard input: an optional repeat count, then the
/// KeyCode names held (Mouse0 for the left button) and MouseX=d / MouseY=d for the look.
/// </summary>
public static class Program
{
    public static void Main() {
        Scenes.Register();
        SceneManager.LoadScene(0);
        string _line;
        while (!Application.hasQuit && (_line = Console.ReadLine()) != null) {
            int _repeat = 1;
            List<KeyCode> _keys = new List<KeyCode>();
            float _mouseX = 0, _mouseY = 0;
            foreach (string _word in _line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
                if (int.TryParse(_word, out int _count)) {
                    _repeat = _count;
                } else if (_word.StartsWith("MouseX=")) {
                    _mouseX = float.Parse(_word.Substring(7), CultureInfo.InvariantCulture);
                } else if (_word.StartsWith("MouseY=")) {
                    _mouseY = float.Parse(_word.Substring(7), CultureInfo.InvariantCulture);
                } else {
                    _keys.Add(Enum.Parse<KeyCode>(_word));
                }
            }
            Input.Set(_keys, _mouseX, _mouseY);
            for (int i = 0; i < _repeat && !Application.hasQuit; i++) {
                Engine.Step(0.02f);
            }
        }
    }
}
