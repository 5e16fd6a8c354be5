/*
 * Builds JavaScript text that calls a named function on a window object inside that object's zone.
 * It guards the call so that a missing object or function only writes a console message. Optional
 * arguments are escaped and passed as quoted string literals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Web;

namespace RalnoTra.Shell.Model
{
    public class CommunicationObject
    {
        public string ShellName { get; set; }
        public string FunctionName { get; set; }

        /// <summary>
        /// Any parameter value is converted to text, so the page function always receives strings.
        /// Passing null or no parameters produces a call with no arguments.
        /// </summary>
        public string GenerateScript(params object[] parameters)
        {
            // An invalid object returns a logging script rather than throwing, so callers can run
            // the result either way.
            if (IsInvalid())
            {
                return "console.log('Invalid communication object')";
            }
            else
            {
                if(parameters == null || parameters.Length == 0)
                {
                    return $@"
                            if(window.{ShellName} && window.{ShellName}.zone && typeof(window.{ShellName}.{FunctionName}) !== 'undefined'){{
                                window.{ShellName}.zone.run(() => 
                                {{
                                    window.{ShellName}.{FunctionName}();
                                }});
                            }}
                            else{{
                                console.log('Could not found the window.{ShellName} or window.{ShellName}.{FunctionName}');
                            }}";
                }
                else
                {
                    // Placeholders start at {2} because {0} and {1} are taken by ShellName and
                    // FunctionName. For example, three parameters give "'{2}','{3}','{4}'".
                    var parametersDef = "'{2}'";
                    for (int i = 1; i < parameters.Length; i++)
                    {
                        parametersDef += ",'{" + (i + 2) + "}'";
                    }
                    var parametersArray = new List<object>() { ShellName, FunctionName };
                    // Each parameter is escaped for the quoted script literal, e.g. a backslash or a quote.
                    parametersArray.AddRange(parameters.Select(parameter => HttpUtility.JavaScriptStringEncode(Convert.ToString(parameter))));
                    // The doubled braces in the template become single braces after formatting.
                    // The argument list is the result of concatenating parametersDef into the
                    // format string.
                    return string.Format(@"
                            if(window.{0} && window.{0}.zone && typeof(window.{0}.{1}) !== 'undefined'){{
                                window.{0}.zone.run(() => 
                                {{
                                    window.{0}.{1}(" + parametersDef + @");
                                }});
                            }}
                            else{{
                                console.log('Could not found the window.{0} or window.{0}.{1}');
                            }}", parametersArray.ToArray());
                }
            }
        }

        /// <summary>
        /// Returns true when either name is null or empty.
        /// </summary>
        private bool IsInvalid()
        {
            if (string.IsNullOrEmpty(ShellName) || string.IsNullOrEmpty(FunctionName))
            {
                return true;
            }
            return false;
        }
    }
}
