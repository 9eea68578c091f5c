using System.Collections.Generic;

namespace CommissioningCommon
{
    /// <summary>Where a category, an access level or a variable's settings come from.</summary>
    public enum Origin
    {
        DEFAULT = 0,
        Default = DEFAULT,
        /// <summary>The .2CF.</summary>
        FILE = 1,
        File = FILE,
        /// <summary>Set by the user, kept in the workspace (.2CD/.2CW).</summary>
        USER = 2,
        Workspace = USER,
    }

    /// <summary>A named group of variables shown as one tab.</summary>
    public class Category
    {
        public string Name { get; set; } = "";
        /// <summary>Hidden from the commissioning tabs.</summary>
        public bool Hide { get; set; }
        /// <summary>May be removed by the user (not one of the .2CF's).</summary>
        public bool Erasable { get; set; } = true;
        public Origin Origin { get; set; } = Origin.USER;
        public string TranslationKey { get; set; } = "";
        /// <summary>Names of the variables of the category.</summary>
        public List<string> Variables { get; set; } = new List<string>();
    }

    /// <summary>An access level: a user name, its password (as stored, DES-encrypted) and its level (lower sees more).</summary>
    public class UserRight
    {
        public UserRight(string userName, string password, int accessLevel, Origin origin)
        {
            UserName = userName;
            Password = password;
            AccessLevel = accessLevel;
            Origin = origin;
            Erasable = origin != Origin.DEFAULT && origin != Origin.FILE;
        }

        public string UserName { get; set; }
        public string Password { get; set; }
        public int AccessLevel { get; set; }
        public Origin Origin { get; set; }
        public bool Erasable { get; set; }
    }
}
