namespace RoleCreation
{
    /// <summary>
    /// What a factory builds: the role's name, kind and sex. Subclasses add the parts.
    /// </summary>
    public class RoleOrder
    {
        public string RoleName;
        public RoleType RoleType;
        public SexType Sex;
    }
}
