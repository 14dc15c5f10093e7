// Stand-in for the iTween tween library: a small working replacement that moves a float over the target's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class iTween
{
    // Only linear movement is done; the ease type is accepted and ignored.
    public enum EaseType
    {
        easeInQuad
    }

    /// <summary>
    /// Makes a Hashtable from key, value pairs.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }

        return table;
    }

    /// <summary>
    /// Moves a float from "from" to "to" over "time" seconds on the target's frames, calling
    /// "onupdate" with each value and "oncomplete" with the last. Key names are matched in any
    /// case with surrounding spaces trimmed; other keys are ignored.
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Tween tween = new Tween();
        foreach (DictionaryEntry entry in args)
        {
            switch (entry.Key.ToString().Trim().ToLowerInvariant())
            {
                case "from":
                    tween.from = Convert.ToSingle(entry.Value, CultureInfo.InvariantCulture);
                    break;
                case "to":
                    tween.to = Convert.ToSingle(entry.Value, CultureInfo.InvariantCulture);
                    break;
                case "time":
                    tween.time = Convert.ToSingle(entry.Value, CultureInfo.InvariantCulture);
                    break;
                case "onupdate":
                    tween.onUpdate = entry.Value as Action<object>;
                    break;
                case "oncomplete":
                    tween.onComplete = entry.Value as Action<object>;
                    break;
            }
        }

        iTweenRunner runner = target.GetComponent<iTweenRunner>();
        if (runner == null)
        {
            runner = target.AddComponent<iTweenRunner>();
        }

        runner.tweens.Add(tween);
    }

    /// <summary>
    /// Ends the target's tweens without completing them.
    /// </summary>
    public static void Stop(GameObject target)
    {
        iTweenRunner runner = target.GetComponent<iTweenRunner>();
        if (runner != null)
        {
            runner.tweens.Clear();
        }
    }

    class Tween
    {
        public float from = 0f;
        public float to = 0f;
        public float time = 0f;
        public float elapsed = 0f;
        public Action<object> onUpdate = null;
        public Action<object> onComplete = null;
    }

    /// <summary>
    /// Advances the tweens of its GameObject on each frame while the GameObject is active.
    /// </summary>
    class iTweenRunner : MonoBehaviour
    {
        // Not public, so a copy made by Instantiate starts with no tweens.
        internal List<Tween> tweens = new List<Tween>();

        void Update()
        {
            // Tweens started by a callback during this frame begin on the next one.
            List<Tween> current = new List<Tween>(tweens);
            foreach (Tween tween in current)
            {
                // A callback may have stopped this one already.
                if (!tweens.Contains(tween))
                {
                    continue;
                }

                tween.elapsed += Time.deltaTime;
                bool finished = tween.time <= 0f || tween.elapsed >= tween.time;
                float value = finished ? tween.to : tween.from + (tween.to - tween.from) * (tween.elapsed / tween.time);

                if (tween.onUpdate != null)
                {
                    tween.onUpdate(value);
                }

                if (finished && tweens.Remove(tween) && tween.onComplete != null)
                {
                    tween.onComplete(value);
                }
            }
        }
    }
}
