// Stand-in for the QuickBooks SDK (QBFC 11) interop assembly: the CRM's own interop files (joined into this
// project) carry [TypeIdentifier], which marks a type embedded from a primary interop assembly; the C# compiler
// hides such types from other assemblies. Here QBFC11Lib is an ordinary assembly, so inside namespace QBFC11Lib
// the attribute name resolves to this plain marker and the interfaces stay usable by the CRM.
using System;

namespace QBFC11Lib
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Struct | AttributeTargets.Delegate, Inherited = false)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute() { }

        /// <summary>
        /// Arguments are dropped here; the framework attribute keeps them as Scope and Identifier.
        /// </summary>
        public TypeIdentifierAttribute(string scope, string identifier) { }
    }
}
