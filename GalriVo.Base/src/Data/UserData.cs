/*
 * Data contract classes for user records returned or sent as serialized data: license assignments
 * with disabled plans, assigned service plans, a password profile, provisioning errors, sign-in
 * names and external identities. Every member except those of PasswordProfile is optional and
 * marked EmitDefaultValue = false, so null strings, null lists, Guid.Empty and false are left out
 * of the output and read back as defaults. PasswordProfile instead requires both members and
 * always writes them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Base.Data
{
    [DataContract]
    public sealed class AssignedLicense
    {
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public List<Guid> disabledPlans { get; set; }
        /// <summary>
        /// Guid is a value type, so Guid.Empty is treated as a default and is not written.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid skuId { get; set; }
    }

    [DataContract]
    public sealed class AssignedPlan
    {
        /// <summary>
        /// Typed as Object, so it holds whatever the serializer produces for the incoming value.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Object assignedTimestamp { get; set; }
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public String capabilityStatus { get; set; }
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public String service { get; set; }
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid servicePlanId { get; set; }
    }

    [DataContract]
    public sealed class PasswordProfile
    {
        /// <summary>
        /// With IsRequired = true, deserializing data that lacks this member fails instead of
        /// leaving it null.
        /// </summary>
        [DataMember(EmitDefaultValue = true, IsRequired = true)]
        public String password { get; set; }
        [DataMember(EmitDefaultValue = true, IsRequired = true)]
        public Boolean forceChangePasswordNextLogin { get; set; }
    }

    [DataContract]
    public sealed class ProvisioningError
    {
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public String errorDetail { get; set; }
        /// <summary>
        /// False is not written, so a missing member and false read back the same way.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Boolean resolved { get; set; }
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public String serviceInstance { get; set; }
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Object timestamp { get; set; }
    }

    [DataContract]
    public sealed class SignInName
    {
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public String type { get; set; }
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public String value { get; set; }
    }

    [DataContract]
    public sealed class UserIdentity
    {
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public String issuer { get; set; }
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Object issuerUserId { get; set; }
    }
}
