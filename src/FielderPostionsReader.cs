/*
 * Parses a fielding position table from an XML text asset into PositonData records, one per
 * "record" element. Each record holds ground and minimap coordinates and one integer per fielding
 * type. Awake loads the records and then builds fifteen FieldingSet entries that carry only names
 * from fieldingTypes.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
public class FielderPostionsReader : MonoBehaviour
{
    public TextAsset xmlfileinfo;

    public List<PositonData> m_allPositionData;
    FieldingSet[] totalFieldingSet;
    /// <summary>
    /// Index i in each record's fieldingType and in totalFieldingSet matches name i here, so the
    /// order and the count of 15 must agree.
    /// </summary>
    private string[] fieldingTypes = { "Powerplay1", "Powerplay2", "Powerplay3", "Powerplay4", "Powerplay5", "Normal1", "Normal2", "Normal3", "Normal4", "Normal5", "Defensive1", "Defensive2", "Defensive3", "Defensive4", "Defensive5" };
    
    public struct PositonData
    {
        public string FieldPositoin;

        public float actual_view_x;         // actual x position
        public float actual_view_Y;         // actual Y position

        public float minimap_x;            // minimap x position
        public float minimap_y;            // minimap y position 

        /// <summary>
        /// One value per entry of fieldingTypes, in the same order, each read from the child
        /// element with that name.
        /// </summary>
        public int[] fieldingType;


        public override string ToString()
        {
            return "FieldPositoin" + FieldPositoin +
                " act_x = " + actual_view_x +
                " act_y = " + actual_view_Y +
                " mapX = " + minimap_x +
                " mapY = " + minimap_y;
        }
    }

    public struct FieldingSet
    {
        public string fieldSetName;
        public Vector2[] actualPosition;
        public Vector2[] mapPosition;
    }

    void Awake()
    {
        m_allPositionData = new List<PositonData>();
        totalFieldingSet = new FieldingSet[15];
        loadFielderPositions();
        initializeFieldingSets();
    }

    void Start () {

    }
    void initializeFieldingSets()
    {
        int index = 0;
        int fieldingSetIndex = 0;

        // Only names are filled in; actualPosition and mapPosition stay null. fieldingTypes is
        // read by set index, so totalFieldingSet cannot be longer than it.
        for (int i = 0; i < totalFieldingSet.Length; i++)
        {
            FieldingSet fieldingSet = new FieldingSet();
            fieldingSet.fieldSetName = fieldingTypes[fieldingSetIndex];
            Debug.Log("fieldingSet.fieldSetName =" + fieldingSet.fieldSetName);
            totalFieldingSet[i] = fieldingSet;
            fieldingSetIndex++;
            index++;

        }
    }
    private void loadFielderPositions()
    {

        XmlDocument xmlDoc = new XmlDocument();
        // With a null resolver, XmlDocument does not fetch external resources referenced by the
        // text.
        xmlDoc.XmlResolver = null;

        xmlDoc.LoadXml(xmlfileinfo.text);


        // Records are read from the second top-level node, which is the root element when the text
        // starts with an XML declaration; a comment before the root would shift it.
        XmlNodeList childNodes = xmlDoc.ChildNodes.Item(1).ChildNodes;	//fetch the 2nd tag


        int cnt = 0;
        foreach (XmlNode node in childNodes)
        {

            // Children of the root that are not "record" are skipped.
            if (node.Name.Equals("record"))
            {
                PositonData pData = new PositonData();
                pData.FieldPositoin = node.SelectSingleNode("FIELD_POSITION").InnerText;
                Debug.Log("idx = " + pData.FieldPositoin);

                // TryParse leaves 0 when the text does not parse. A missing element makes
                // SelectSingleNode return null, and reading InnerText then throws.
                float.TryParse(node.SelectSingleNode("ACTUAL_VIEW_X").InnerText,out pData.actual_view_x);
                float.TryParse(node.SelectSingleNode("ACTUAL_VIEW_Y").InnerText, out pData.actual_view_Y);


                float.TryParse(node.SelectSingleNode("MINI_MAP_X").InnerText, out pData.minimap_x);
                float.TryParse(node.SelectSingleNode("MINI_MAP_Y").InnerText, out pData.minimap_y);

                pData.fieldingType = new int[fieldingTypes.Length];
                for(int i = 0; i < fieldingTypes.Length; i++)
                {
                    // Each slot reads the node named after its fielding type.
                    int.TryParse(node.SelectSingleNode(fieldingTypes[i]).InnerText, out pData.fieldingType[i]);
                }

                m_allPositionData.Add(pData);
                cnt++;
            }
        }
    }
}
