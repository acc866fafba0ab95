/*
 * Declares marker attributes that hold no logic of their own; each has only a parameterless public
 * constructor, except RenameAttribute, which keeps one string that GetTarget hands back. The
 * AttributeUsage list on each class limits where it may be applied, so placing one on a target
 * outside its list is a compile error.
 */
namespace Beebyte.Obfuscator {
    [
        System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method)
    ]
    public class DoNotFakeAttribute : System.Attribute {
        public DoNotFakeAttribute() {}
    }
    [
        System.AttributeUsage(System.AttributeTargets.Method)
    ]
    public class ObfuscateLiteralsAttribute : System.Attribute {
        public ObfuscateLiteralsAttribute() {}
    }
    /// <summary>
    /// RenameAttribute accepts types, members and delegates but not events or parameters.
    /// </summary>
    [
        System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Interface | System.AttributeTargets.Delegate)
    ]
    public class RenameAttribute : System.Attribute {
        readonly string target;
        /// <summary>
        /// The parameterless constructor is private, so every use of the attribute has to pass the
        /// target string.
        /// </summary>
        RenameAttribute() {}
        /// <summary>
        /// The string is stored as given, null included, and cannot change afterwards.
        /// </summary>
        public RenameAttribute(string target) {
            this.target = target;
        }
        public string GetTarget() {
            return target;
        }
    }
    /// <summary>
    /// ReplaceLiteralsWithNameAttribute also allows events, unlike RenameAttribute, but still not
    /// parameters.
    /// </summary>
    [
        System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Event | System.AttributeTargets.Interface | System.AttributeTargets.Delegate)
    ]
    public class ReplaceLiteralsWithNameAttribute : System.Attribute {
        public ReplaceLiteralsWithNameAttribute() {}
    }
    /// <summary>
    /// SkipAttribute and SkipRenameAttribute below take the widest target list, the only ones here
    /// that parameters accept.
    /// </summary>
    [
        System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Event | System.AttributeTargets.Interface | System.AttributeTargets.Parameter | System.AttributeTargets.Delegate)
    ]
    public class SkipAttribute : System.Attribute {
        public SkipAttribute() {}
    }
    [
        System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Event | System.AttributeTargets.Interface | System.AttributeTargets.Parameter | System.AttributeTargets.Delegate)
    ]
    public class SkipRenameAttribute : System.Attribute {
        public SkipRenameAttribute() {}
    }
}
