// STAND-IN FOR THE EZINPUT PACKAGE, WHICH NO REGISTRY HERE SERVES. ONLY WHAT THE GAME CALLS.
using System;
using System.Collections.Generic;

namespace EZInput
{
    public enum Key
    {
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow
    }

    public static class Keyboard
    {
        // KEYS PRESSED AT THE CONSOLE THAT NO CALL HAS ANSWERED YET.
        static HashSet<Key> pressed = new HashSet<Key>();

        // TRUE ONCE FOR A KEY PRESSED SINCE IT LAST ANSWERED TRUE FOR THAT KEY.
        public static bool IsKeyPressed(Key key)
        {
            while (Console.KeyAvailable)
            {
                Key waiting;
                if (Enum.TryParse(Console.ReadKey(true).Key.ToString(), out waiting))
                {
                    pressed.Add(waiting);
                }
            }
            return pressed.Remove(key);
        }
    }
}
