using System.Collections;

using ObjectStore.xml;

namespace Plugin
{
    /// <summary>
    /// A notify action read from an action node of the NotifyActions section:
    /// &lt;action actid="..." exectype="METHOD|INTERNAL|EXTERNAL|OTHERPLUGIN" method="..." class="..."
    /// lib="..." targetPI="..." targetBE="..." exitonerr="true|false"/&gt;. An action node holding
    /// action nodes is composed: its children name the sub actions (actid, targetPI) that run in
    /// turn. targetPI defaults to the plug-in that reads the action, targetBE to its default
    /// business engine.
    /// </summary>
    public class BusinessAction : IBusinessAction
    {
        private string id;
        private string execType;
        private string targetBE;
        private string targetPI;
        private string method;
        private string className;
        private string lib;
        private bool exitOnErr;
        private ArrayList subActions = new ArrayList();

        public BusinessAction(IXMLNode oActionNode, string sDefaultBusinessEngine, string sPlugin)
        {
            this.id = oActionNode.getAttribute(Constants.ACTION_ID, string.Empty);
            this.execType = oActionNode.getAttribute(Constants.ACTION_EXECTYPE, string.Empty);
            this.targetBE = oActionNode.getAttribute(Constants.ACTION_BE, sDefaultBusinessEngine);
            this.targetPI = oActionNode.getAttribute(Constants.ACTION_PI, sPlugin);
            this.method = oActionNode.getAttribute(Constants.ACTION_METHOD, string.Empty);
            this.className = oActionNode.getAttribute(Constants.ACTION_CLASS, string.Empty);
            this.lib = oActionNode.getAttribute(Constants.ACTION_LIB, string.Empty);
            this.exitOnErr = oActionNode.getAttribute(Constants.ACTION_EXITONERR, false);

            for (int i = 0; i < oActionNode.size(); i++)
            {
                IXMLNode oSubNode = oActionNode.getNode(i);
                if (oSubNode.NodeName == Constants.ACTION_ITEM)
                    this.subActions.Add(new BusinessAction(oSubNode, sDefaultBusinessEngine, sPlugin));
            }
        }

        /// <summary>
        /// An action needs an id and either sub actions or an exectype with what it needs: a
        /// method, a class, a class and a lib, or a target plug-in.
        /// </summary>
        public bool isValid
        {
            get
            {
                if (string.IsNullOrEmpty(this.id))
                    return false;
                if (this.isComposed)
                    return true;
                switch (this.execType)
                {
                    case Constants.ACTION_EXEC_METHOD:
                        return this.method.Length > 0;
                    case Constants.ACTION_EXEC_INTCL:
                        return this.className.Length > 0;
                    case Constants.ACTION_EXEC_EXTCL:
                        return this.className.Length > 0 && this.lib.Length > 0;
                    case Constants.ACTION_EXEC_EXTPI:
                        return !string.IsNullOrEmpty(this.targetPI);
                }
                return false;
            }
        }

        public bool isComposed
        {
            get { return this.subActions.Count > 0; }
        }

        public ICollection SubActions
        {
            get { return this.subActions; }
        }

        public string ID
        {
            get { return this.id; }
        }

        public string TargetBE
        {
            get { return this.targetBE; }
        }

        public string TargetPI
        {
            get { return this.targetPI; }
        }

        public bool isInternalMethodExec
        {
            get { return this.execType == Constants.ACTION_EXEC_METHOD; }
        }

        public bool isInternalClassExec
        {
            get { return this.execType == Constants.ACTION_EXEC_INTCL; }
        }

        public bool isExternalClassExec
        {
            get { return this.execType == Constants.ACTION_EXEC_EXTCL; }
        }

        public string Method
        {
            get { return this.method; }
        }

        public string Class
        {
            get { return this.className; }
        }

        public string Lib
        {
            get { return this.lib; }
        }

        public bool ExitOnErr
        {
            get { return this.exitOnErr; }
        }
    }
}
