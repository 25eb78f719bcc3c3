/*
 * Reads vCard 3.0 content lines one logical line at a time from a TextReader and splits each into
 * a VCardVer3ContentLine. ParseContentLine runs a fixed sequence: unfold folded physical lines,
 * cut the result at the first colon into name-with-parameters and value, take the property name
 * from the first semicolon-separated part, then parse the remaining parts as parameters. Each step
 * writes its piece into the content line and passes the unconsumed rest on. The ProcessedLine
 * counter persists across calls and records which physical lines the latest logical line came
 * from. Blank lines, missing colons, empty names and unknown parameter keys raise VCardException,
 * but an unknown property name yields None.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AltaZa.Util;

namespace AltaZa.VCard
{
    class VCardVer3ContentLineParser
    {
        public VCardVer3ContentLineParser(TextReader reader)
        {
            Reader = reader;
            ProcessedLines = new ProcessedLine();
        }

        /// <summary>
        /// Returns false only when the reader is already exhausted, leaving contentLine as a fresh
        /// empty object; otherwise it fills contentLine or throws.
        /// </summary>
        public bool ParseContentLine(out VCardVer3ContentLine contentLine)
        {
            contentLine = new VCardVer3ContentLine();
            if (EndOfFile()) return false;
            var unfolded = Unfold();
            var rawProfileTypeValue = GetRawProfileTypeValue(unfolded, contentLine);
            var typeParametersUnparsed = GetProfileTypeName(rawProfileTypeValue, contentLine);
            GetTypeParameters(typeParametersUnparsed, contentLine);
            return true;
        }

        bool EndOfFile()
        {
            return Reader.Peek() == -1;
        }

        /// <summary>
        /// Joins a physical line with every following line that starts with a space or tab,
        /// dropping that one leading character, so "NOTE:Hel" followed by " lo" gives "NOTE:Hello".
        /// </summary>
        protected virtual string Unfold() 
        {
            StringBuilder unfoldedBuilder = new StringBuilder();
            // Must run before any line is read: First becomes the line after the previous call's
            // Last, so with counters at 0 and two physical lines consumed, First=1 and Last=2.
            ProcessedLines.IncrementFirst();
            do
            {
                if (EndOfFile()) break;
                ProcessedLines.IncrementLast();
                unfoldedBuilder.Append(ReadLineDiscardingFoldingDelimiter());
            } while (IsNextLinePartOfCurrentLine());
            // A blank physical line not followed by a folded continuation leaves the builder empty
            // and is rejected here.
            if (unfoldedBuilder.Length == 0)
                throw new VCardException("Empty line");
            return unfoldedBuilder.ToString();
        }

        string ReadLineDiscardingFoldingDelimiter()
        {
            string line = Reader.ReadLine();
            // Only one leading space or tab is removed, and the same stripping applies to the
            // first physical line of a logical line too. An empty line is returned before line[0]
            // is read.
            if (line.Length == 0 || !_foldingDelimiter.Contains(line[0]))
                return line;
            return new string(line.ToCharArray().Skip(1).ToArray());
        }

        bool IsNextLinePartOfCurrentLine()
        {
            // Peek looks at the next line's first character without consuming it, which is how a
            // continuation is detected before ReadLine runs.
            return !EndOfFile() && _foldingDelimiter.Contains((char)Reader.Peek());
        }

        protected virtual string GetRawProfileTypeValue(string toProcess, VCardVer3ContentLine contentLine)
        {
            int endOfProfileTypeNameAndParameters = toProcess.IndexOf(":");
            if (endOfProfileTypeNameAndParameters == -1)
                throw new VCardException("Missing colon delimiter");
            string profileTypeNameAndParameters = toProcess.Substring(0, endOfProfileTypeNameAndParameters);
            string profileTypeValue = toProcess.Substring(endOfProfileTypeNameAndParameters + 1, toProcess.Length - (endOfProfileTypeNameAndParameters + 1));
            contentLine.ProfileTypeValue = profileTypeValue;
            return profileTypeNameAndParameters;
        }

        /// <summary>
        /// For "TEL;TYPE=home;TYPE=pref" the name is "TEL" and ["TYPE=home", "TYPE=pref"] is
        /// returned. Split always returns at least one element, so the rejection fires when the
        /// name part is empty, as in ";TYPE=home".
        /// </summary>
        protected virtual string[] GetProfileTypeName(string toProcess, VCardVer3ContentLine contentLine)
        {
            string[] splitUnfolded = toProcess.Split(';');
            if (splitUnfolded.Length == 0 || string.IsNullOrEmpty(splitUnfolded[0]))
                throw new VCardException("Missing profile type name");
            var encodedProfileTypeNameNoGroup = RemoveGroupNameIfPresent(splitUnfolded[0]);            
            contentLine.ProfileTypeName = ToProfileTypeName(encodedProfileTypeNameNoGroup);
            return splitUnfolded.Skip(1).ToArray();
        }

        /// <summary>
        /// Drops everything up to and including the first dot, so "item1.EMAIL" becomes "EMAIL".
        /// </summary>
        string RemoveGroupNameIfPresent(string nameWithOrWithoutGroup)
        {
            int separatorLocation = nameWithOrWithoutGroup.IndexOf('.', 0);
            if (separatorLocation == -1)
                return nameWithOrWithoutGroup;
            return nameWithOrWithoutGroup.Substring(separatorLocation + 1);
        }

        /// <summary>
        /// Compares case-insensitively against the encoded name attached to each enum member,
        /// skipping None; no match returns None instead of throwing.
        /// </summary>
        VCardVer3ProfileTypeName ToProfileTypeName(string encodedProfileTypeName)
        {
            foreach (VCardVer3ProfileTypeName typeName in Enum.GetValues(typeof(VCardVer3ProfileTypeName)))
            {
                if (typeName == VCardVer3ProfileTypeName.None) continue;
                if (typeName.GetAttributeOfType<VCardVer3EncodedProfileTypeName>().Name.ToUpper() == encodedProfileTypeName.ToUpper())
                    return typeName;
            }
            return VCardVer3ProfileTypeName.None;
        }
        
        /// <summary>
        /// LANGUAGE, ENCODING and VALUE overwrite an earlier occurrence on the same line, while
        /// TYPE accumulates: "TYPE=home,pref" appends HOME and PREF, and a later TYPE appends more.
        /// </summary>
        protected virtual void GetTypeParameters(string[] toProcess, VCardVer3ContentLine contentLine) 
        {
            VCardVer3ParameterTypeEncoding typeParameterEncoding = default(VCardVer3ParameterTypeEncoding);
            VCardVer3ParameterTypeValue typeParameterValue = default(VCardVer3ParameterTypeValue);
            foreach(var attributeString in toProcess)
            {
                var attributeStringSplit = attributeString.Split('=');
                switch(attributeStringSplit[0].ToUpper())
                {
                    case "LANGUAGE":
                        contentLine.TypeParameterLanguage =  attributeStringSplit[1].ToUpper();
                        break;
                    case "ENCODING":
                        if (!attributeStringSplit[1].TryParse(true, out typeParameterEncoding))
                            throw new VCardException("Invalid type parameter encoding");                           
                        contentLine.TypeParameterEncoding = typeParameterEncoding;
                        break;
                    case "VALUE":
                        if (!attributeStringSplit[1].TryParse(true, out typeParameterValue))
                            throw new VCardException("Invalid type parameter value");
                        contentLine.TypeParameterValue = typeParameterValue;
                        break;
                    case "TYPE":
                        contentLine.ProfileTypeType.AddRange(attributeStringSplit[1].Split(',').Select(c => c.ToUpper()).ToArray());
                        break;
                    default:
                        throw new VCardException("Invalid type parameter " + attributeStringSplit[0]);
                }
            }
        }
        
        TextReader Reader { get; set; }

        public ProcessedLine ProcessedLines { get; private set; }
        
        /// <summary>
        /// Characters that mark a physical line as a continuation of the previous one.
        /// </summary>
        static readonly char[] _foldingDelimiter = new[] { ' ', '\t' };

        /// <summary>
        /// Tracks the 1-based physical line range of the most recent logical line; Last keeps
        /// counting across calls so First can follow it.
        /// </summary>
        internal class ProcessedLine
        {
            public ProcessedLine()
            {
                First = 0;
                Last = 0;
            }
            
            public void IncrementFirst()
            {
                First = Last + 1;
            }

            public void IncrementLast()
            {
                Last += 1;
            }
            
            public int First { get; private set; }
            public int Last { get; private set; } 
        }
    }
}
