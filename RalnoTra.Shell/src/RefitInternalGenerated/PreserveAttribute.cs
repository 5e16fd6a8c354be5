/*
 * Declares a marker attribute with no logic of its own, excluded from code coverage. It is allowed
 * on classes, constructors, fields, methods, properties, structs, enums, interfaces, delegates and
 * events. Its two public flags only carry values for whatever code reads the attribute.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace RalnoTra.Shell.RefitInternalGenerated
{
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Class |
                    AttributeTargets.Constructor |
                    AttributeTargets.Field |
                    AttributeTargets.Method |
                    AttributeTargets.Property |
                    AttributeTargets.Struct |
                    AttributeTargets.Enum |
                    AttributeTargets.Interface |
                    AttributeTargets.Delegate |
                    AttributeTargets.Event)]
    sealed class PreserveAttribute : Attribute
    {
        
        public bool AllMembers;
        public bool Conditional;
    }
}
