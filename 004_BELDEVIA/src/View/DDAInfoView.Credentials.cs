/*
 * Keeps one static table of SSH user names and passwords, keyed by string and shared by every
 * DDAInfoView, and sends IView's Close to the docking form's own Close.
 */
using System.Collections.Generic;
using BELDEVIA.Controller;
using WeifenLuo.WinFormsUI.Docking;

namespace BELDEVIA.View
{
    partial class DDAInfoView : DockContent, IDDAInfoView, IView
    {
        //密码，集群节点的名称：["用户名", "密码"]
        static Dictionary<string, UserInfo> _sshUserPasswd = new Dictionary<string, UserInfo>();

        /// <summary>
        /// Value type, so a UserInfo read from the dictionary is a copy; assign a new value back
        /// under its key to change a stored pair.
        /// </summary>
        private struct UserInfo
        {
            public string User;
            public string Passwd;
        }

        void IView.Close()
        {
            base.Close();
        }
    }
}
