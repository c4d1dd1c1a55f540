/*
 * Holds one Role and a stepwise initialisation iterator. AddRole stores the role and registers it
 * with RoleManager under its RoleType, while MoveNext advances the iterator one step per call.
 */
using System.Collections;
namespace RoleCreation
{
    public class RoleLoader
    {
        private IEnumerator mItor;
        private Role mRole;
        public Role GetRole
        {
            get { return mRole; }
        }
        public void AddRole(Role role)
        {
            mRole = role;
            RoleManager.Instance.AddRole(role.RoleType, role);
        }
        /// <summary>
        /// 初始化过程的迭代器
        /// </summary>
        public IEnumerator Itor
        {
            set { mItor = value; }
        }
        /// <summary>
        /// 判定迭代器是否还有下一项
        /// 是 返回True 否 返回False
        /// </summary>
        public bool MoveNext()
        {
            // With no iterator set, this returns false, so callers treat the loader as finished.
            return mItor != null && mItor.MoveNext();
        }
    }
}
