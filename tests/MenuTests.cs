/*
 * Tests three menu builders: dtree, which writes dTree JavaScript from a menu XML file and can
 * filter it by a rights list; Ext, which writes class data and icons from the menu it loads
 * itself; and JQueryTree, which nests list items by code length. Each test compares the whole
 * output string, so the order and punctuation of every entry are fixed.
 */
using System;
using System.Data;
using System.IO;
using Dorrarex.jalvotra.Tools;
using Dorrarex.jalvotra.webUI.menu;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        private static string MenuFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            // Node 2 is a child of node 1, and each node's text becomes the id in its
            // MainControl.aspx link.
            File.WriteAllText(file, "<Menu><Item>"
                + "<node id='1' fatherid='0' name='Orders' alt='orders'>10</node>"
                + "<node id='2' fatherid='1' name='Users' alt='users'>20</node>"
                + "<node id='3' fatherid='0' name='Goods' alt='goods'>30</node>"
                + "</Item></Menu>");
            return file;
        }

        [Fact]
        public void Dtree_AddsOnlyTheEntriesOfTheRights_AndHandsBackTheirNames()
        {
            string file = MenuFile();
            try
            {
                const string head = "d = new dTree('d');d.config.target = 'forum_main';d.config.folderLinks = false;d.add(0,-1,'Shop','','alt');";
                const string orders = "d.add('1','0','Orders','MainControl.aspx?id=10','orders');";
                const string users = "d.add('2','1','Users','MainControl.aspx?id=20','users');";
                const string goods = "d.add('3','0','Goods','MainControl.aspx?id=30','goods');";
                // Rights is a comma-separated list of node ids. Only nodes 1 and 3 are added, and
                // the ref string is replaced by their names, each followed by a comma.
                string rights = "1,3";
                Assert.Equal(head + orders + goods + "document.write(d);", dtree.getControlMenu(file, "Shop", "alt", ref rights));
                Assert.Equal("Orders,Goods,", rights);
                // "13" matches no id as a whole, so no node is added and rights becomes empty; ids
                // are not matched as substrings.
                rights = "13";
                Assert.Equal(head + "document.write(d);", dtree.getControlMenu(file, "Shop", "alt", ref rights));
                Assert.Equal("", rights);
                // Without rights every node is added, and getCheckboxControl differs only in
                // building a CheckBoxdTree.
                Assert.Equal(head + orders + users + goods + "document.write(d);", dtree.getControlMenu(file, "Shop", "alt"));
                Assert.Equal(head.Replace("new dTree", "new CheckBoxdTree") + orders + users + goods + "document.write(d);",
                    dtree.getCheckboxControl(file, "Shop", "alt"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ExtGetMenu_BuildsClassDataAndIconsFromTheShippedMenu()
        {
            // Groups become packages with singleClickExpand and child lists, and entries become
            // leaves with an href. Docs.icons maps each leaf id to icon-cls.
            Assert.Equal("Docs.classData ={\"id\":\"Docs\",\"iconCls\":\"icon-docs\",\"text\":\"系统菜单\",\"singleClickExpand\":true,children:["
                + "{\"text\":\"数据管理\",\"id\":\"Data\",\"iconCls\":\"icon-pkg\",\"cls\":\"package\",\"singleClickExpand\":true,children:["
                + "{\"href\":\"Web/Test.aspx\",\"text\":\"测试数据\",\"id\":\"test\",\"isClass\":true,\"iconCls\":\"icon-cls\",\"cls\":\"cls\",\"leaf\":true},"
                + "{\"href\":\"Web/Setup.aspx\",\"text\":\"系统安装\",\"id\":\"setup\",\"isClass\":true,\"iconCls\":\"icon-cls\",\"cls\":\"cls\",\"leaf\":true}]},"
                + "{\"text\":\"交流\",\"id\":\"Talk\",\"iconCls\":\"icon-pkg\",\"cls\":\"package\",\"singleClickExpand\":true,children:["
                + "{\"href\":\"Web/Chat.aspx\",\"text\":\"聊天\",\"id\":\"chat\",\"isClass\":true,\"iconCls\":\"icon-cls\",\"cls\":\"cls\",\"leaf\":true}]}]};"
                + "Docs.icons = {\"test\":\"icon-cls\",\"setup\":\"icon-cls\",\"chat\":\"icon-cls\"};",
                new Ext().getMenu());
        }

        [Fact]
        public void JQtree_NestsEachLevelInItsOwnList()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("code");
            dt.Columns.Add("name");
            dt.Rows.Add("01", "A");
            dt.Rows.Add("0101", "B");
            dt.Rows.Add("010101", "C");
            dt.Rows.Add("02", "D");
            // Each code two characters longer than the one before it opens a ul inside the
            // previous li. Going back to a shorter code closes those lists first. The output ends
            // with a closing ul and li after the last item.
            Assert.Equal("<li id='01'><span type='0'>A</span>\r\n"
                + "<ul><li id='0101'><span type='0'>B</span>\r\n"
                + "<ul><li id='010101'><span type='0'>C</span>\r\n"
                + "</li></ul>\r\n</li></ul>\r\n"
                + "<li id='02'><span type='0'>D</span>\r\n</li>\r\n</ul></li>",
                JQueryTree.JQtree(dt, 0));
        }
    }
}
