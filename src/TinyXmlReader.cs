using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Sequential tag scanner: no attributes, entities or nesting; content is the trimmed text up to
/// the next '&lt;'.
/// </summary>
public class TinyXmlReader
{
    private string xmlString      = string.Empty;
    private int idx               = 0;

    public string tagName         = string.Empty;
    public string content         = string.Empty;
    public bool isOpeningTag      = false;

    /* ctor */
    public TinyXmlReader(string newXmlString)
    {
        xmlString = newXmlString;
    }


    /* Read */
    public bool Read()
    {
        /* Find tags <.. */
        idx = xmlString.IndexOf("<", idx);
        if (idx == -1)
            return false;

        // Skips past '<', so tagName excludes it; attributes or a self-closing '/' stay in the
        // name.
        idx += 1;

        /* Find Closing Tags >.. */
        int nextIdx = xmlString.IndexOf(">", idx);
        if (nextIdx == -1)
            return false;

        /* Extract Tag Name .. */
        tagName = xmlString.Substring(idx, nextIdx - idx);

        /* Move idx to closing '>' symbol.. */
        idx = nextIdx;

        /* Check if it is a closing tag (.. </ ..) */
        isOpeningTag = false;
        // A closing tag clears the '/'; content keeps its earlier value.
        if (tagName.StartsWith("/"))
            tagName = tagName.Remove(0, 1);
        else
            isOpeningTag = true;
            
        /* On opening tags, extract content between the tags */
        if (isOpeningTag)
        {
            nextIdx = xmlString.IndexOf("<", idx);
            // An opening tag with no later '<' counts as a failed read.
            if (nextIdx == -1)
                return false;

            content = xmlString.Substring(idx + 1, nextIdx - idx - 1);
            content = content.Trim();
        }

        /* success */
        return true;
    }

    /// <summary>
    /// Returns false at the closing tag matching endingTag, so a loop can read one element's
    /// children.
    /// </summary>
    public bool Read(string endingTag) {
        bool isMatch = Read();
        if (tagName == endingTag && !isOpeningTag)
            isMatch = false;

        return isMatch;
    }
}
