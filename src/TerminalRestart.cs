/*
 * Serializable PATCH body for a terminal's Restart flag, plus a generic wrapper holding an Items
 * array.
 */
using System;


[Serializable]
public class TerminalRestart
{
    public bool Restart;
    public TerminalRestart(bool restart)
    {
        Restart = restart;
    }

}


[Serializable]
public class Wrapper<T>
{
    public T[] Items;
}
