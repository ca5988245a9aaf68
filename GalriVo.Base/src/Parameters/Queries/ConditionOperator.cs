/*
 * Comparison operators for query conditions; the ten described members are numbered from 0 in
 * declaration order, and four undecorated aliases at the end reuse the values of Equals and
 * NotEquals.
 */
using GalriVo.Core.Attributes;
using GalriVo.Base.Properties;
using System.Runtime.Serialization;

namespace GalriVo.Base.Parameters.Queries
{
    [DataContract]
    public enum ConditionOperator : int
    {
        /// <summary>
        /// Equals is 0, so it is the default operator; the following members count up by one,
        /// ending with NotEqualsIgnoreCase at 9.
        /// </summary>
        [LocalisableDescription("ConditionOperator_Equals", typeof(Resources))]
        [EnumMember]
        Equals = 0,

        [LocalisableDescription("ConditionOperator_NotEquals", typeof(Resources))]
        [EnumMember]
        NotEquals,

        [LocalisableDescription("ConditionOperator_StartsWith", typeof(Resources))]
        [EnumMember]
        StartsWith,

        [LocalisableDescription("ConditionOperator_EndsWith", typeof(Resources))]
        [EnumMember]
        EndsWith,

        /// <summary>
        /// The ordering operators take values 4 to 7 implicitly; inserting a member above them
        /// shifts every later number.
        /// </summary>
        [LocalisableDescription("ConditionOperator_EqualsOrInferiorThan", typeof(Resources))]
        [EnumMember]
        EqualsOrInferiorThan,

        [LocalisableDescription("ConditionOperator_StrictlyInferiorThan", typeof(Resources))]
        [EnumMember]
        StrictlyInferiorThan,

        [LocalisableDescription("ConditionOperator_EqualsOrSuperiorThan", typeof(Resources))]
        [EnumMember]
        EqualsOrSuperiorThan,

        [LocalisableDescription("ConditionOperator_StrictlySuperiorThan", typeof(Resources))]
        [EnumMember]
        StrictlySuperiorThan,

        [LocalisableDescription("ConditionOperator_EqualsIgnoreCase", typeof(Resources))]
        [EnumMember]
        EqualsIgnoreCase,

        /// <summary>
        /// The aliases after this carry no EnumMember attribute, so data contract serialization
        /// only knows the ten decorated names, while code comparing values treats Equal and IsEqual
        /// exactly like Equals.
        /// </summary>
        [LocalisableDescription("ConditionOperator_NotEqualsIgnoreCase", typeof(Resources))]
        [EnumMember]
        NotEqualsIgnoreCase,

        /// <summary>Same as Equals.</summary>
        Equal = Equals,

        /// <summary>Same as Equals.</summary>
        IsEqual = Equals,

        /// <summary>Same as NotEquals.</summary>
        NotEqual = NotEquals,

        /// <summary>Same as NotEquals.</summary>
        IsNotEqual = NotEquals,
    }
}
