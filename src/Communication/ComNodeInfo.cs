/*
 * Describes one communication node for display and configuration: plugin and name, enable and
 * availability flags, a short description, and an extra reply timeout that ComNode adds to every
 * package timeout. Derived classes supply equality, the name and XML saving. ToString builds the
 * label that is also used as the send thread's name.
 */
using System;
using System.Xml;

namespace Calderix.Communication
{
    public abstract class ComNodeInfo
    {
        private string plugin;
        protected string name;
        protected bool enabled;
        protected bool available;
        private int timeoutOffset = 0;
        /// <summary>
        /// Upper bound in milliseconds for TimeoutOffset.
        /// </summary>
        public const int MAX_TIMEOUT_OFFSET = 1000;
        public bool Discovered;

        public abstract bool IsEqualNode(ComNodeInfo comNodeInfo);

        protected bool globalEnabled = true;

        private String description = "";

        /// <summary>
        /// Starts true and can only be changed by derived classes.
        /// </summary>
        protected bool waiting = true;

        public ComNodeInfo(string plugin)
        {
            this.plugin = plugin;
        }

        /// <summary>
        /// Null becomes empty; other values are trimmed and cut to 32 characters, so a 40-character
        /// text keeps its first 32.
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                if (value == null)
                {
                    description = "";
                }
                else
                {
                    value = value.Trim();
                    if (value.Length > 32)
                    {
                        this.description = value.Substring(0, 32);
                    }
                    else
                    {
                        this.description = value;
                    }
                }
            }
        }

        /// <summary>
        /// Clamped to 0..1000; for example, -5 stores 0 and 1500 stores 1000.
        /// </summary>
        public int TimeoutOffset
        {
            get { return timeoutOffset; }
            set
            {
                if (value < 0)
                {
                    timeoutOffset = 0;
                }
                else if (value > MAX_TIMEOUT_OFFSET)
                {
                    timeoutOffset = MAX_TIMEOUT_OFFSET;
                }
                else
                {
                    timeoutOffset = value;
                }
            }
        }

        public string Name { get { return name; } }
        public string Plugin { get { return plugin; } }

        /// <summary>
        /// Builds "Plugin Name", then appends " *" when discovered, " +Nms" for a positive offset
        /// and the description in parentheses when it is not blank, giving for example "P N * +50ms
        /// (rack)".
        /// </summary>
        public override string ToString()
        {
            string discoveredMark = "";
            string timeoutText = "";
            string descriptionText = "";

            if (Discovered)
            {
                discoveredMark = " *";
            }

            if (timeoutOffset > 0)
            {
                timeoutText = string.Format(" +{0}ms", timeoutOffset);
            }

            if (description.Trim() != "")
            {
                descriptionText = string.Format(" ({0})", description.Trim());
            }

            return string.Format("{0} {1}{2}{3}{4}", Plugin, Name, discoveredMark, timeoutText, descriptionText);
        }


        public bool Waiting { get { return waiting; } }

        public bool Available
        {
            get { return available; }
        }

        public virtual bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// A node is active only when it is enabled globally, enabled itself and available.
        /// </summary>
        public bool Active
        {
            get { return globalEnabled && enabled && available; }
        }

        public virtual void SaveXML(XmlTextWriter xml) { }
    }
}
