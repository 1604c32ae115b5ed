/*
 * Reads an XML settings file once, in the constructor, and turns it into a list of ComNodeInfo
 * objects plus one "discover" flag. Each "node" element inside "calteza_config" names a plugin.
 * The reader is passed to that plugin's LoadNode, which builds the node info. The reader then
 * overwrites the description, timeout offset and enabled state with values taken from the
 * element's own attributes. Nodes and DiscoverNodes only expose what loadConfig left behind.
 */
using System;
using System.Collections.Generic;
using System.Xml;




namespace Calderix.Communication
{
    class CalteZaConfigXmlReader
    {
        /// <summary>
        /// Filled once by the constructor and never replaced; it is an empty list when no filename
        /// was given.
        /// </summary>
        private List<ComNodeInfo> nodes;
        /// <summary>
        /// Stays true unless the "discover" attribute is present and parses as a boolean.
        /// </summary>
        private bool discoverNodes = true;

        /// <summary>
        /// Longer descriptions are trimmed first and then cut to their first 40 characters.
        /// </summary>
        public const int MAX_DESCRIPTION_LENGTH = 40;

        /// <summary>
        /// All parsing happens here, so a missing file or malformed XML makes the constructor
        /// throw.
        /// </summary>
        public CalteZaConfigXmlReader( string filename, Dictionary <string, CalderixCom.ComPluginInfo> plugins )
        {
            nodes = loadConfig( filename, plugins );
        }


        public List <ComNodeInfo> Nodes
        {
            get
            {
                return nodes;
            }
        }

        public bool DiscoverNodes
        {
            get
            {
                return discoverNodes;
            }
        }



        // load CalteZa settings file
        private List<ComNodeInfo> loadConfig( string filename, Dictionary <string, CalderixCom.ComPluginInfo> plugins )
        {
            // Nodes whose plugin is unknown or whose LoadNode returns null are simply not added,
            // so this list may be shorter than the number of node elements.
            List<ComNodeInfo> nodeList = new List<ComNodeInfo>();


            if ( filename == null )
            {
                return nodeList;
            }


            XmlTextReader reader = new XmlTextReader( filename );
            // With no resolver, the reader does not fetch external resources such as DTDs
            // referenced by the file.
            reader.XmlResolver = null;
            // A "node" element counts only between the opening and closing "calteza_config" tags.
            // Nodes outside them are skipped.
            bool start = false;

            // The reader is closed also when the file is malformed or a plugin's LoadNode throws.
            try
            {
                while( reader.Read() )
                {

                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "calteza_config")
                        {
                            start = true;

                            // attributes from settings node

                            while ( reader.MoveToNextAttribute() )
                            {
                                // Only "discover" is recognised; any other attribute on the
                                // settings element is ignored.
                                switch ( reader.Name )
                                {
                                    case "discover":
                                        try
                                        {
                                            // Convert.ToBoolean accepts "true"/"false" in any
                                            // letter case; anything else throws and is caught
                                            // below.
                                            discoverNodes = Convert.ToBoolean( reader.Value );
                                        }
                                        catch
                                        {
                                            discoverNodes = true;
                                        }
                                        break;
                                }
                            }
                        } 
                        else if ( reader.Name == "node" && start )
                        {
                            // These defaults are reset for every node element, so attributes never
                            // carry over from one node to the next.
                            string plugin = null;
                            bool drop = false;
                            string description = "";
                            bool active = true;
                            int timeoutOffset = 0;

                            // attributes from given plugin 
                            while ( reader.MoveToNextAttribute() )
                            {
                                if ( reader.Name == "plugin" )
                                {
                                    // The trimmed value must match a key of the plugins dictionary
                                    // exactly as that dictionary compares keys.
                                    plugin = reader.Value.Trim();
                                }
                                else if ( reader.Name == "active")
                                {
                                    try
                                    {
                                        active = Convert.ToBoolean( reader.Value );
                                    }
                                    catch (Exception )
                                    {
                                        // If "active" cannot be parsed, the whole node is dropped
                                        // rather than enabled by default, wherever the plugin
                                        // attribute stands.
                                        drop = true;
                                    }
                                }
                                else if ( reader.Name == "description" )
                                {
                                    description = reader.Value.Trim();
                                    if ( description.Length > MAX_DESCRIPTION_LENGTH )
                                    {
                                        // For example, a 50-character trimmed description keeps
                                        // only its first 40 characters.
                                        description = description.Substring( 0, MAX_DESCRIPTION_LENGTH );
                                    }
                                }
                                else if ( reader.Name == "timeout_offset" )
                                {
                                    try
                                    {
                                        // A non-numeric value falls back to 0. The result is then
                                        // clamped to 0..MAX_TIMEOUT_OFFSET, so "-5" becomes 0.
                                        timeoutOffset = Convert.ToInt32( reader.Value );
                                    }
                                    catch
                                    {
                                        timeoutOffset = 0;
                                    }

                                    if ( timeoutOffset < 0 )
                                    {
                                        timeoutOffset = 0;
                                    }

                                    if ( timeoutOffset > ComNodeInfo.MAX_TIMEOUT_OFFSET )
                                    {
                                        timeoutOffset = ComNodeInfo.MAX_TIMEOUT_OFFSET;
                                    }
                                }

                            }
                    
                            // load plugin ?
                            if ( !drop && plugin != null && plugins.ContainsKey( plugin ) )
                            {
                                // When the attribute loop ends, the reader still sits on the
                                // element's last attribute, or on the element itself if it has
                                // none. Whatever the plugin reads further with this reader is
                                // consumed and is not seen by the outer loop.
                                ComNodeInfo info = plugins[plugin].Plugin.LoadNode( reader );
                                if ( info != null )
                                {
                                    // These values come from the element and replace whatever
                                    // LoadNode put into the info.
                                    info.Description = description;
                                    info.TimeoutOffset = timeoutOffset;

                                    info.Enabled = active;

                                    nodeList.Add( info );
                                }
                            }
                        }
                    }
                    else if ( reader.NodeType == XmlNodeType.EndElement )
                    {
                        if ( reader.Name == "calteza_config" )
                        {
                            // Node elements after the closing tag are ignored until another
                            // "calteza_config" opens.
                            start = false;
                        }
                    }
                }
            }
            finally
            {
                reader.Close();
            }

            return nodeList;
        }


    }
}
