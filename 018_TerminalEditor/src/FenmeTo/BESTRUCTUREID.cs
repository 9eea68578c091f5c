using System;
using System.Collections.Generic;

namespace FenmeTo {
    /// <summary>
    /// Numeric identifiers for project structure lists; every value must be unique, because a
    /// repeated number makes two lists indistinguishable.
    /// </summary>
    public class BESTRUCTUREID {
        // Id Projects List
        public const int PROJECTS_LIST = 1100;

        // Id Worksheet list
        public const int WORKSHEET_LIST = 2300;
        // Id Loop List within the Worksheet
        public const int LOOP_LIST = 2400;
        // Id Terminal list (Object list primitives in the Worksheet)
        public const int TERMINAL_LIST = 2100;
        // Id Mask list 
        public const int MASK_LIST = 2500;
        // mask physical list
        public const int MASK_PHYSICAL_LIST = 2550;
        // Id Wiremsk list 
        public const int WIREMSK_LIST = 2600;
        // Id WorksheetLoop list
        public const int WORKSHEET_LOOP_LIST = 2700;
        // Id WorksheetMask list
        public const int WORKSHEET_MASK_LIST = 2800;
        // Id WorksheetWire list
        public const int WORKSHEET_WIRE_LIST = 2900;
        // Mask logical physical ass
        public const int MASK_LOGIC_PHYSICAL_LIST = 2850;
        // FieldDictInMaskph list
        public const int FIELD_DICTIONARY_INTO_MASKPH = 4200;
        // Porta computer worksheet ass
        public const int TERMINAL_WORKSHEET_ASS = 2975;
        //Living Object Management
        public const int WORKSHEET_OBJECT_LIST = 3000;

        /// <summary>
        /// 3000 and 3100 are two separate list ids and must stay different.
        /// </summary>
        public const int OBJECT_LIST = 3100;

        public const int SELECTED_WORKSHEET = 3405;

        // Fields iso system in Mi
        public const int FIELDS_SYSTEM_LIST = 3320;
        public const int FIELDS_USER_LIST = 3330;
        public const int FIELDS_INTO_MASK_PH = 3340;
        
        // GraphSchemaList
        public const int GRAPHSCHEMA_LIST = 2250;

        // AlarmTouchSchemaList
        public const int TOUCHSCHEMA_LIST = 2220;

        // Id Entities list (Entities of worksheet)
        public const int ENTITIES_LIST = 1900;

        // Id CAD connections list
        public const int CAD_CONNECTIONS_LIST = 1800;

        // Cad pages id
        public const int CAD_PAGES = 1500;

        // Id Private master variables list
        public const int PRIVATE_MASTER_VARIABLES_LIST = 1310;
        /// <summary>
        /// Each image list sits just below its master list, for example 1300 and 1310.
        /// </summary>
        public const int PRIVATE_IMAGE_VARIABLES_LIST = 1300;

        // Id Public master variables list
        public const int PUBLIC_MASTER_VARIABLES_LIST = 1210;
        public const int PUBLIC_IMAGE_VARIABLES_LIST = 1200;

        // Id Macroblock master variables list
        public const int MACROBLOCK_MASTER_VARIABLES_LIST = 1370;
        /// <summary>
        /// Differs from 1370 only by one; adding an id between them would clash.
        /// </summary>
        public const int MACROBLOCK_LIBRARY_MASTER_VARIABLES_LIST = 1371;
        public const int MACROBLOCK_IMAGE_VARIABLES_LIST = 1360;

        public const int EXTEND_MASTER_VARIABLES_LIST = 1375;
        public const int EXTEND_IMAGE_VARIABLES_LIST = 1376;

        // Id NetWorkSheet list
        public const int NET_WORKSHEET_LIST = 4000;
        /// <summary>
        /// Network ids go up from 4000 in steps of 10 or 20, leaving gaps for new entries.
        /// </summary>
        public const int NET_CONTROLLER_LIST = 4010;
        public const int NET_TERMINAL_LIST = 4030;
        public const int NET_PARAMETRICPLAN_LIST = 4050;
        public const int NET_WIRE_LIST = 4070;
        public const int NET_LINK_LIST = 4090;
        public const int NET_LIBRARY_RESOURCES_LIST = 4100;
        public const int NET_GRAPHICAL_OBJECTS_LIST = 4110;
        public const int NET_PLANS = 4130;
        public const int NET_PLACE_HOLDERS_LIST = 4140;

        // Images library
        public const int IMAGES_LIBRARY = 2090;

        // Document List
        public const int DOCUMENT = 2086;

        // pagest
        public const int PAGEST_LIST = 5000;
        public const int PAGEST_TASKS_ASSOCIATION = 5010;

        // ladder view comprehensive of the tasks page 
        public const int LADDER_OBJECT_LIST = 8562; // nodes network list
        public const int LADDER_NETWORKS_LIST = 8563; // networks list
        /// <summary>
        /// These ladder ids lie in the 1000s, among unrelated lists; check for clashes before
        /// adding ids there.
        /// </summary>
        public const int LADDER_CONNECTIONS_LIST = 1888;
        public const int LADDERPAGE_LIST = 1785;
        public const int SHAPE_LIST = 1407;
    }
}
