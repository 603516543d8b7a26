/*
 * Writes a plain-text diagnostic report to the caller's TextWriter as headed sections of "title:
 * value" lines, each section followed by blank lines. WriteAssemblyInfo reads the executing
 * assembly's name, version and attributes, and WriteResources reads a type's static property
 * values by reflection. Both catch any exception and write an error paragraph in its place, so a
 * failing section does not stop the sections written after it. WriteProperty also catches errors
 * for each property, so one bad value does not end the list.
 */
using System;
using System.IO;
using System.Reflection;

namespace BSM
{
    class DebugReporter
    {
        /// <summary>
        /// The underline width in WriteHeader is computed from this format's length, assuming it
        /// contains exactly one three-character "{0}".
        /// </summary>
        private const string headerFormat = "** {0} **";
        /// <summary>
        /// Text is passed as a format argument rather than as the format itself, so braces inside
        /// it are written literally.
        /// </summary>
        private const string paragraphFormat = "{0}";
        private const string lineFormat = "{0}";
        private const string wordFormat = "{0}";
        /// <summary>
        /// Supplied by the caller and never disposed or flushed here.
        /// </summary>
        private TextWriter writer;

        public DebugReporter(TextWriter writer)
        {
            this.writer = writer;
        }

        public void WriteAssemblyInfo()
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                AssemblyName name = assembly.GetName();

                WriteHeader("Assembly info");
                WriteValuePair("Full name", name.FullName);
                WriteValuePair("Version", name.Version.ToString());

                object[] attributes = assembly.GetCustomAttributes(false);
                foreach (object o in attributes)
                {
                    Attribute t = o as Attribute;
                    if (t != null)
                    {
                        // Unless the attribute overrides ToString, this writes the attribute's
                        // type name.
                        WriteLine(t.ToString());
                        // Without Instance or Static in the flags this array is empty, so no
                        // attribute properties are written.
                        PropertyInfo[] pis = t.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic);
                        WriteProperties(pis);
                    }
                }
                // Writes two empty lines, the paragraph and its trailing blank line, to close the
                // section.
                WriteParagraph("");
            }
            catch (Exception)
            {
                WriteParagraph("An error occured and Assembly Info could not be written correctly");
                WriteParagraph("");
            }
        }

        public void WriteResources(Type type)
        {
            try
            {
                WriteHeader("Resources");
                // GetValue(null, null) later needs static properties; instance ones fall into the
                // per-property error text.
                PropertyInfo[] pis = type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.GetProperty);
                WriteProperties(pis);
                WriteParagraph("");
            }catch(Exception)
            {
                WriteParagraph("An error occured and Resources could not be written.");
                WriteParagraph("");
            }
        }

        private void WriteProperties(PropertyInfo[] pi)
        {
            foreach (PropertyInfo prop in pi)
            {
                WriteProperty(prop);
            }
        }

        private void WriteProperty(PropertyInfo prop)
        {
            try
            {
                // Null values throw on ToString and are reported as retrieval errors rather than
                // aborting the list.
                WriteValuePair(prop.Name, prop.GetValue(null, null).ToString());
            }
            catch (Exception)
            {
                WriteValuePair(prop.Name, "Error - could not retrieve value");
            }
        }

        public void WriteHeader(string text)
        {
            // Puts a blank line before every header, including the first one written.
            WriteLine("");
            writer.WriteLine(DebugReporter.headerFormat, text);
            // The underline is as long as the header line: the text plus the format less its
            // three "{0}" characters, so "Resources" gives 9 + 9 - 3 = 15 dashes under the
            // 15-character "** Resources **".
            WriteUnderScore(text.Length + headerFormat.Length - 3);
        }

        public void WriteParagraph(string text)
        {
            writer.WriteLine(DebugReporter.paragraphFormat, text);
            // Every paragraph is followed by an empty line, so WriteParagraph("") yields two blank
            // lines.
            WriteLine("");
        }

        public void WriteLine(string text)
        {
            writer.WriteLine(DebugReporter.lineFormat, text);
        }

        public void Write(string text)
        {
            // Writes with no line break, so the next output continues on the same line.
            writer.Write(DebugReporter.wordFormat, text);
        }

        public void WriteArray(object[] objects, string header)
        {
            WriteHeader(header);

            foreach (object o in objects)
            {
                // A null element throws here and aborts the rest of the array.
                WriteValuePair(" ", o.ToString());
            }

            WriteParagraph("");
        }

        private void WriteUnderScore(string text)
        {
            // Draws as many dashes as the given text has characters.
            writer.WriteLine(string.Empty.PadLeft(text.Length, '-'));
        }

        private void WriteUnderScore(int length)
        {
            writer.WriteLine(string.Empty.PadLeft(length, '-'));
        }

        public void WriteValuePair(string title, string value)
        {
            WriteLine(string.Format("{0}: {1}", title, value));
        }
    }
}
