/*
 * Hand-written scanners for pulling values out of a text blob. FindProperty locates a property
 * name from a start index, optionally only if it comes before a stop marker. The readers then take
 * a string up to a double quote, a true/false word or a number starting at an index. Each result
 * comes back in a StringSearchDatclass holding the start index, the index just past what was read
 * and a found flag, so callers can chain reads by feeding indexafter into the next call.
 * GetPropertyValue1 and GetPropertyValue2 combine a search with a number read.
 */
using UnityEngine;

class StringSearchClass 
{
	public static StringSearchDatclass FindProperty(ref string filedata, int startpos, string propertyname, string endwhenyousee = null, bool debug = false)
    {
        StringSearchDatclass newdat = new StringSearchDatclass();

        if (string.IsNullOrEmpty(filedata) == true)
        {
            return newdat;
        }

        if(string.IsNullOrEmpty(propertyname) == true)
        {
            return newdat;
        }

        // A negative start index is clamped to the beginning of the text.
        if (startpos < 0)
        {
            startpos = 0;
        }
        
        newdat.indexat = filedata.IndexOf(propertyname, startpos);

        // A match counts only if it lies before the first occurrence of the stop marker. If the
        // marker is absent, stopatpos is -1, which is never greater than indexat, so the result is
        // not found; a missing property also ends here.
        if (string.IsNullOrEmpty(endwhenyousee) == false)
        {
            int stopatpos = filedata.IndexOf(endwhenyousee, startpos);
            if(stopatpos <= newdat.indexat)
            {
                newdat.indexat = -1;
                return newdat;
            }
        }

        if (newdat.indexat != -1)
        {
            newdat.wasfound = true;
            // For example, finding hp= at 10 gives indexat 10 and indexafter 13.
            newdat.indexafter = newdat.indexat + propertyname.Length;
        }
        
        if (debug == true)
        {
            Debug.Log("File_GetProperty() startpos text = " + filedata.Substring(startpos, 20));
        }

        return newdat;
    }

    public static StringSearchDatclass GetStringAtPos(ref string str, int pos)
    {
        StringSearchDatclass newdat = new StringSearchDatclass();

        if (string.IsNullOrEmpty(str) == true)
        {
            return newdat;
        }

        // An out-of-range position restarts reading at 0 instead of failing.
        if (pos < 0 || pos >= str.Length)
        {
            pos = 0;
        }

        newdat.indexat = pos;

        bool stopfound = false;

        newdat.text = string.Empty;

        while (stopfound == false)
        {
            if (pos >= str.Length)
            {
                stopfound = true;
            }
            else
            {
                switch (str[pos])
                {
                    // The closing quote ends the read without being consumed, and continue
                    // re-tests the loop, which now stops. For example, abc"x read from 0 gives
                    // text abc and indexafter 3, pointing at the quote.
                    case '"':
                        stopfound = true;
                        continue;
                }
                newdat.text += str[pos++];
            }
        }

        newdat.indexafter = pos;

        return newdat;
    }

    public static StringSearchDatclass GetBoolAtPos(ref string str, int pos)
    {
        StringSearchDatclass newdat = new StringSearchDatclass();

        if (string.IsNullOrEmpty(str) == true)
        {
            return newdat;
        }

        if (pos < 0 || pos >= str.Length)
        {
            pos = 0;
        }

        newdat.indexat = pos;

        bool stopfound = false;

        while (stopfound == false)
        {
            if (pos >= str.Length)
            {
                stopfound = true;
            }
            else
            {
                switch (str[pos])
                {
                    // Only the first character is inspected: t reads as true and advances 4, f as
                    // false and advances 5, the lengths of those words, and both indexat and
                    // indexafter take the advanced value. Any other character leaves wasfound
                    // false.
                    case 't':
                        newdat.boolvalue = true;
                        newdat.wasfound = true;
                        newdat.indexafter = newdat.indexat += 4;
                        stopfound = true;
                        break;

                    case 'f':
                        newdat.boolvalue = false;
                        newdat.wasfound = true;
                        newdat.indexafter = newdat.indexat += 5;
                        stopfound = true;
                        break;

                    default:
                        stopfound = true;
                        break;
                }
            }
        }

        return newdat;
    }

    public static StringSearchDatclass GetPropertyValue2(ref string str, int pos, int posadd, string property, string stopat = null)
    {
        StringSearchDatclass newdat = FindProperty(ref str, pos, property, stopat);
        if(newdat.wasfound == true)
        {
            // The number is read posadd characters past the start of the property name, so posadd
            // 3 with hp= reads right after the equals sign.
            newdat = GetNumberAtPos(ref str, newdat.indexat + posadd);
        }
        else
        {
            // On a miss both indexes fall back to the start position, so a caller chaining reads
            // stays in place.
            newdat.indexat = pos;
            newdat.indexafter = pos;
        }
        return newdat;
    }

    public static StringSearchDatclass GetPropertyValue1(ref string str, int pos, int posadd, string property, string stopat = null)
    {
        StringSearchDatclass newdat = FindProperty(ref str, pos, property, stopat);
        if (newdat.wasfound == true)
        {
            // The number sits after a value= token following the property, and posadd counts from
            // the start of that token, so 6 reads just after it. If the token is missing, this
            // second search's not-found result is returned as it is.
            newdat = FindProperty(ref str, newdat.indexafter, "value=");
            if (newdat.wasfound == true)
            {
                newdat = GetNumberAtPos(ref str, newdat.indexat + posadd);
                return newdat;
            }
        }
        else
        {
            newdat.indexat = pos;
            newdat.indexafter = pos;
        }
        return newdat;
    }

    public static StringSearchDatclass GetNumberAtPos(ref string str, int pos)
    {
        StringSearchDatclass newdat = new StringSearchDatclass();

        if (string.IsNullOrEmpty(str)==true)
        {
            return newdat;
        }

        if(pos < 0 || pos >= str.Length)
        {
            pos = 0;
        }
        newdat.indexat = pos;

        string novalueyet = "";
        bool stopfound = false;
        bool isadecimal = false;
        bool isnegative = false;
        while(stopfound == false)
        {
            if(pos >= str.Length)
            {
                stopfound = true;
            }
            else
            {
                switch(str[pos])
                {
                    // A minus sign anywhere in the run marks the whole number negative; the sign
                    // is applied after parsing.
                    case '-':
                        isnegative = true;
                        pos++;
                        break;

                    case '0': novalueyet += str[pos++];
                        break;
                    case '1': novalueyet += str[pos++];
                        break;
                    case '2': novalueyet += str[pos++];
                        break;
                    case '3': novalueyet += str[pos++];
                        break;
                    case '4': novalueyet += str[pos++];
                        break;
                    case '5': novalueyet += str[pos++];
                        break;
                    case '6': novalueyet += str[pos++];
                        break;
                    case '7': novalueyet += str[pos++];
                        break;
                    case '8': novalueyet += str[pos++];
                        break;
                    case '9': novalueyet += str[pos++];
                        break;

                    case '.':
                        isadecimal = true;
                        novalueyet += str[pos++];
                        break;

                    default:
                        stopfound = true;
                        break;
                }
            }
        }
        // A dot switches to float parsing into floatnum; otherwise the digits go to number. For
        // example, -12.5, gives floatnum -12.5 with indexafter on the comma. Text with no digits
        // parses to 0 and still reports wasfound true.
        if(isadecimal == true)
        {
            float.TryParse(novalueyet, out newdat.floatnum);
            if(isnegative == true)
            {
                newdat.floatnum = -newdat.floatnum;
            }
        }
        else
        {
            int.TryParse(novalueyet, out newdat.number);
            if (isnegative == true)
            {
                newdat.number = -newdat.number;
            }
        }
        newdat.wasfound = true;
        newdat.indexafter = pos;

        return newdat;
    }

    public class StringSearchDatclass
    {
        public int indexat = -1;        // pos of the first char
        public int indexafter = -1;     // pos beyond the last char
        public bool wasfound;
        public string text = string.Empty;
        public int number = 0;
        public bool boolvalue = false;
        public float floatnum = 0.0f;
    }
}
