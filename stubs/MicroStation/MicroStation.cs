// Stands in for MicroStation, Bentley's CAD system (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using Bentley.MstnPlatformNET;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// Has no Z coordinate in this stub, unlike the GeometryNET point, which is three-dimensional.
    /// </summary>
    public struct DPoint3d
    {
        public double X, Y;
    }

    public class CurveVector
    {
        internal DPoint3d[] Points;

        public void GetStartEnd(out DPoint3d start, out DPoint3d end)
        {
            start = Points[0];
            end = Points.Last();
        }
    }
}

namespace Bentley.DgnPlatformNET.Elements
{
    public class Element
    {
        public MSElementType ElementType;
        internal DPoint3d[] Points;
    }
}

namespace Bentley.DgnPlatformNET
{
    public enum MSElementType
    {
        Line,
        LineString,
        Shape
    }

    public enum StatusInt
    {
        Error
    }

    public class DgnButtonEvent
    {
        public DPoint3d Point;
    }

    public class HitPath
    {
        internal Element Element;

        public Element GetCursorElement()
        {
            return Element;
        }
    }

    public static class NotificationManager
    {
        /// <summary>
        /// Writes the prompt to the console in this stub, whereas MicroStation shows it in its user
        /// interface.
        /// </summary>
        public static void OutputPrompt(string prompt)
        {
            Console.WriteLine(prompt);
        }
    }

    public static class CurvePathQuery
    {
        public static CurveVector ElementToCurveVector(Element element)
        {
            return new CurveVector { Points = element.Points };
        }
    }

    public abstract class DgnElementSetTool
    {
        public void InstallTool()
        {
            MicroStation.ActiveTool = this;
            OnPostInstall();
        }

        protected abstract void OnRestartTool();
        protected abstract void OnPostInstall();
        protected internal abstract bool OnDataButton(DgnButtonEvent ev);
        protected internal abstract bool OnResetButton(DgnButtonEvent ev);
        public abstract StatusInt OnElementModify(Element element);

        /// <summary>
        /// Ignores newSearch and complexComponent in this stub and returns the first model element
        /// whose point bounding box contains the button point, with the box widened by 0.5 on every
        /// side.
        /// </summary>
        protected HitPath DoLocate(DgnButtonEvent ev, bool newSearch, int complexComponent)
        {
            double x = ev.Point.X, y = ev.Point.Y;
            Element element = MicroStation.ActiveModel.FirstOrDefault(e => e.Points.Min(p => p.X) - 0.5 <= x
                && x <= e.Points.Max(p => p.X) + 0.5 && e.Points.Min(p => p.Y) - 0.5 <= y && y <= e.Points.Max(p => p.Y) + 0.5);
            return element == null ? null : new HitPath { Element = element };
        }
    }
}

namespace Bentley.MstnPlatformNET
{
    public class AddInAttribute : Attribute
    {
        public string MdlTaskID;
    }

    public abstract class AddIn
    {
        public class ReloadEventArgs { }
        public class UnloadedEventArgs { }
        public class UnloadingEventArgs { }

        public event Action<AddIn, ReloadEventArgs> ReloadEvent;
        public event Action<AddIn, UnloadedEventArgs> UnloadedEvent;

        protected AddIn(IntPtr mdlDesc) { }
        protected internal abstract int Run(string[] commandLine);
        protected virtual void OnUnloading(UnloadingEventArgs eventArgs) { }
    }

    public class Session
    {
        public static readonly Session Instance = new Session();

        /// <summary>
        /// Only prints the key-in in this stub, where MicroStation runs it as a command.
        /// </summary>
        public void Keyin(string keyin)
        {
            Console.WriteLine(keyin);
        }
    }

    public static class SelectionSetManager
    {
        /// <summary>
        /// Only prints a message in this stub, where MicroStation clears the selection set.
        /// </summary>
        public static void EmptyAll()
        {
            Console.WriteLine("Selection set emptied");
        }
    }

    public static class MicroStation
    {
        internal static readonly List<Element> ActiveModel = new List<Element>();
        internal static DgnElementSetTool ActiveTool;

        public static void Main(string[] args)
        {
            Assembly assembly = Assembly.LoadFrom(args[0]);
            ((AddIn)Activator.CreateInstance(assembly.GetTypes().First(t => t.IsDefined(typeof(AddInAttribute))),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { IntPtr.Zero }, null)).Run(args);
            XElement table = XElement.Load(assembly.GetManifestResourceStream("commands.xml"));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                XElement handler = table.Descendants(table.Name.Namespace + "KeyinHandler").FirstOrDefault(h =>
                    line.StartsWith((string)h.Attribute("Keyin"), StringComparison.OrdinalIgnoreCase));
                string[] words = line.Split(' ');
                if (handler != null)
                {
                    string function = (string)handler.Attribute("Function");
                    int dot = function.LastIndexOf('.');
                    assembly.GetType(function.Substring(0, dot)).GetMethod(function.Substring(dot + 1))
                        .Invoke(null, new object[] { line.Substring(((string)handler.Attribute("Keyin")).Length).Trim() });
                }
                else if (words[0] == "data")
                {
                    ActiveTool?.OnDataButton(new DgnButtonEvent { Point = ParsePoint(words[1]) });
                }
                else if (words[0] == "reset")
                {
                    ActiveTool?.OnResetButton(new DgnButtonEvent());
                }
                else if (Enum.TryParse(words[0], true, out MSElementType elementType))
                {
                    ActiveModel.Add(new Element { ElementType = elementType, Points = words.Skip(1).Select(ParsePoint).ToArray() });
                }
            }
        }

        private static DPoint3d ParsePoint(string text)
        {
            string[] xy = text.Split(',');
            return new DPoint3d { X = double.Parse(xy[0]), Y = double.Parse(xy[1]) };
        }
    }
}
