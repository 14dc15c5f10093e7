// Stand-in for the AndroidNativeAudio plugin, the phone's sound pool: a plain stand-in that logs every call.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidNativeAudio
{
    // The loaded files; a file's id is its index plus one.
    static List<string> files = new List<string>();
    // The file id each playing stream plays.
    static Dictionary<int, int> streams = new Dictionary<int, int>();
    static int lastStreamID = 0;

    public static void makePool(int maxStreams)
    {
        Debug.Log("AndroidNativeAudio.makePool(" + maxStreams + ")");
    }

    /// <summary>
    /// Gives an id per file; loading the same file again gives the same id.
    /// </summary>
    public static int load(string audioFile, bool usePersistentDataPath, Action<int> callback)
    {
        int fileID = files.IndexOf(audioFile) + 1;
        if (fileID == 0)
        {
            files.Add(audioFile);
            fileID = files.Count;
        }

        Debug.Log("AndroidNativeAudio.load(" + audioFile + ") = " + fileID);
        if (callback != null)
        {
            callback(fileID);
        }

        return fileID;
    }

    /// <summary>
    /// Plays a loaded file and gives a new stream id (a right volume of -1 means the same as the left).
    /// </summary>
    public static int play(int fileID, float leftVolume, float rightVolume, int priority, int loop, float rate)
    {
        lastStreamID++;
        streams[lastStreamID] = fileID;
        Debug.Log("AndroidNativeAudio.play(" + FileName(fileID) + ", volume " + Volume(leftVolume, rightVolume)
            + (loop != 0 ? ", looped" : "") + ") = stream " + lastStreamID);
        return lastStreamID;
    }

    public static void stop(int streamID)
    {
        Debug.Log("AndroidNativeAudio.stop(stream " + streamID + StreamFile(streamID) + ")");
        streams.Remove(streamID);
    }

    public static void setVolume(int streamID, float leftVolume, float rightVolume)
    {
        Debug.Log("AndroidNativeAudio.setVolume(stream " + streamID + StreamFile(streamID) + ", volume " + Volume(leftVolume, rightVolume) + ")");
    }

    static string FileName(int fileID)
    {
        if (fileID >= 1 && fileID <= files.Count)
        {
            return files[fileID - 1];
        }

        return "unknown file " + fileID;
    }

    static string StreamFile(int streamID)
    {
        int fileID;
        if (streams.TryGetValue(streamID, out fileID))
        {
            return ": " + FileName(fileID);
        }

        return string.Empty;
    }

    static string Volume(float leftVolume, float rightVolume)
    {
        if (rightVolume < 0f || rightVolume == leftVolume)
        {
            return leftVolume.ToString();
        }

        return leftVolume + "/" + rightVolume;
    }
}
