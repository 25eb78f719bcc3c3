using System;

namespace AltaZa.Util.Wcf
{
    /// <summary>  
    /// Declare WCF attributes that can be applied to parameter / return value / generic parameter.  
    /// </summary>  
    public static class Targets
    {
        /// <summary>
        /// Since C# doesn't support combining attribute targets such as Parameter and ReturnValue by using composite enums, 
        /// then here is a workardound to combine both in the form of a new member.
        /// </summary>
        public const AttributeTargets ParamReturnTargets = AttributeTargets.Parameter | AttributeTargets.ReturnValue |
                                                           AttributeTargets.GenericParameter;
    }
}
