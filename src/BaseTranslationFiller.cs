using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class BaseTranslationFiller : MonoBehaviour
    {
        public TextAsset translationCSV;
        public Object translationFolder;

        /// <summary>
        /// Matches each CSV row to a translation asset by asset name equal to the ID column;
        /// unmatched rows are skipped.
        /// </summary>
        public virtual void FillTranslations()
        {
            List<Dictionary<string, string>> lines = Read();
            List<Object> objects = BaseUtility.GetAllObjects(translationFolder);
            foreach (var line in lines)
            {
                foreach (var so in objects)
                {
                    if (so != null)
                    {
                        var tran = so as BaseTranslation;
                        // A row missing the ID column throws KeyNotFoundException.
                        if (tran != null && tran.name == line["ID"])
                        {
                            if (FillTranslation(tran, line))
                            {
#if UNITY_EDITOR
                                UnityEditor.EditorUtility.SetDirty(tran);
#endif
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns whether any text changed; a row missing an EN or ES column throws.
        /// </summary>
        protected virtual bool FillTranslation(BaseTranslation tran, Dictionary<string, string> line)
        {
            bool changed = false;
            if (tran.en != line[BaseTranslationLanguage.EN])
            {
                tran.en = line[BaseTranslationLanguage.EN];
                changed = true;
            }
            if (tran.es != line[BaseTranslationLanguage.ES])
            {
                tran.es = line[BaseTranslationLanguage.ES];
                changed = true;
            }
            return changed;
        }

        protected virtual List<Dictionary<string, string>> Read()
        {
            var content = new List<Dictionary<string, string>>();
            string[] lines = SmartSplitLines(translationCSV.text);

            // Header only or empty gives no rows.
            if (lines.Length <= 1)
            {
                return content;
            }

            string[] header = SmartSplit(lines[0]);
            for (int i = 1; i < lines.Length; i++)
            {
                string[] fields = SmartSplit(lines[i]);
                var newLine = new Dictionary<string, string>();
                // Short rows get fewer keys; extra fields past the header are dropped.
                for (int j = 0; j < header.Length && j < fields.Length; j++)
                {
                    string field = fields[j].Trim();
                    newLine[header[j]] = field;
                }
                content.Add(newLine);
            }
            return content;
        }

        /// <summary>
        /// CSV field split; quotes are removed and doubled quotes inside quotes become one, e.g. "a
        /// ""b""",c gives a "b" and c.
        /// </summary>
        protected virtual string[] SmartSplit(string line, char separator = ',')
        {
            bool inQuotes = false;
            string current = "";
            var fields = new List<string>();

            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                if (inQuotes)
                {
                    if (ch == '"')
                    {
                        if (i < line.Length - 1 && line[i + 1] == '"')
                        {
                            // Escaped double quote
                            i++;
                            current += "\"";
                        }
                        else
                        {
                            inQuotes = false;
                        }
                    }
                    else
                    {
                        current += ch;
                    }
                }
                else
                {
                    if (ch == '"')
                    {
                        inQuotes = true;
                    }
                    else if (ch == separator)
                    {
                        fields.Add(current);
                        current = "";
                    }
                    else
                    {
                        current += ch;
                    }
                }
            }
            fields.Add(current); // Add the last field
            return fields.ToArray();
        }

        /// <summary>
        /// Splits rows only on CRLF outside quotes, so multi-line quoted cells stay whole; quotes
        /// are kept for SmartSplit, and a lone LF does not end a row.
        /// </summary>
        protected virtual string[] SmartSplitLines(string text)
        {
            bool inQuotes = false;
            string current = "";
            var lines = new List<string>();

            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (inQuotes)
                {
                    // A doubled quote toggles off then on again, which leaves the quoted state
                    // correct.
                    if (ch == '"')
                    {
                        inQuotes = false;
                    }
                    current += ch;
                }
                else
                {
                    if (ch == '"')
                    {
                        inQuotes = true;
                        current += ch;
                    }
                    else if (ch == '\r' && i < text.Length - 1 && text[i + 1] == '\n')
                    {
                        i++; // skip the \n
                        lines.Add(current);
                        current = "";
                    }
                    else
                    {
                        current += ch;
                    }
                }
            }
            lines.Add(current); // Add the last line if any
            return lines.ToArray();
        }

    }
}
