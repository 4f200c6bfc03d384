/*
 * Sets MicroStation's active angle from the direction of a picked line or line string. A data
 * button locates one element, takes the start and end points of its curve, converts their
 * direction to degrees and sends it as an aa key-in. Other element types or any exception show an
 * error box and return false. Reset empties the selection set, and restarting installs a fresh
 * instance.
 */
using System;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using Bentley.MstnPlatformNET;
using System.Windows.Forms;

namespace JalveVex
{
    class ActiveAngle : DgnElementSetTool
    {
        public ActiveAngle()
        {

        }

        protected override void OnRestartTool()
        {
            InstallNewInstance();
        }

        public static void InstallNewInstance()
        {
            new ActiveAngle().InstallTool();
        }

        protected override void OnPostInstall()
        {
            NotificationManager.OutputPrompt("Select a linear element to set Active Angle");
        }

        protected override bool OnDataButton(DgnButtonEvent ev)
        {
            try
            {
                HitPath hitPath = DoLocate(ev, true, 1);
                if (hitPath == null)
                {
                    return false;
                }
                
                Element element = hitPath.GetCursorElement();
                
                if (element.ElementType == MSElementType.Line || element.ElementType == MSElementType.LineString)
                {
                    DPoint3d start, end;
                    CurvePathQuery.ElementToCurveVector(element).GetStartEnd(out start, out end);
                                        
                    // Atan2 of the start-to-end vector gives degrees from the X axis in -180 to
                    // 180; for example, start (0,0) and end (-1,0) give 180. A line string's inner
                    // vertices play no part.
                    double aa = Math.Atan2(end.Y - start.Y, end.X - start.X) * 180 / Math.PI;

                    Session.Instance.Keyin("aa=" + aa);
                    
                    return true;
                } else
                {
                    // Sends non-linear picks to the same error message as failures.
                    throw new Exception();
                }
            } catch (Exception)
            {
                MessageBox.Show("Could not set the Active Angle.  Please make sure to select a linear element.", 
                    "Error Setting Active Angle", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        protected override bool OnResetButton(DgnButtonEvent ev)
        {
            SelectionSetManager.EmptyAll();
            return false;
        }

        public override StatusInt OnElementModify(Element element)
        {
            return StatusInt.Error;
        }
    }
}
