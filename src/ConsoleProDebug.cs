/*
 * Writes Unity log messages with an extra CPAPI line after a newline, carrying a Filter or Watch
 * command with the given name.
 */
using UnityEngine;
public static class ConsoleProDebug
{
    public static void LogToFilter(string inLog, string inFilterName)
    {
        Debug.Log(inLog + "\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"" + inFilterName + "\"}");
    }

    public static void Watch(string inName, string inValue)
    {
        Debug.Log(inName + " : " + inValue + "\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"" + inName + "\"}");
    }

    public static void Clear()
    {
    }
}
