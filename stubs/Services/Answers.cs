// Stand-in for Fabric Answers (Fabric.Answers.Answers): LogCustom prints the event and its attributes
// and appends the same line to Logged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Fabric.Answers
{
    public static class Answers
    {
        // Every event logged, as "Name {key=value, ...}" ("Name" alone when it has no attributes).
        public static List<string> Logged = new List<string>();

        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
        {
            string line = eventName;
            if (customAttributes != null && customAttributes.Count > 0)
                line += " {" + string.Join(", ", customAttributes.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}";
            Logged.Add(line);
            Debug.Log("[answers] " + line);
        }
    }
}
