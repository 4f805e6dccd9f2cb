using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using GalroNex.UserReg;
using GalroNex.UserReg.Restrict;
using GalroNex.UserReg.Restrict.Contexts;
using SytaDor;
using SytaDor.Connections;
using SytaDor.Util;
using Xunit;
using static GalroNex.Tests.FormDriver;

namespace GalroNex.Tests
{
    public class SiteAccessTests : IClassFixture<SiteFixture>
    {
        private readonly SiteFixture site;

        public SiteAccessTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// A group permanently registered at a site through the site's list (the site's privilege
        /// file, then the group record saved) is seen in the group's own list read again.
        /// </summary>
        [Fact]
        public void PermanentRegistrationAddedAtASiteIsReadBackForTheGroup()
        {
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            try
            {
                using (FrmSiteAccess form = new FrmSiteAccess(netCon))
                {
                    string error;
                    Assert.True(form.LoadSiteList());
                    // The bool picks the side: true loads site 4's list, false (below) group 101's
                    // list.
                    IContext siteList = form.LoadContext(FrmSiteAccess.GROUP_PERM_REG, true, 4, out error);
                    Assert.True(siteList.AddEntryList(new List<int> { 101 }, out error), error);

                    IContext groupList = form.LoadContext(FrmSiteAccess.GROUP_PERM_REG, false, 101, out error);
                    // An entry added from the site's side is read from the group's side, then from
                    // the site's side again.
                    Assert.Equal(new[] { 4 }, groupList.IdList());
                    Assert.Equal(new[] { 101 }, form.LoadContext(FrmSiteAccess.GROUP_PERM_REG, true, 4, out error).IdList());
                    // Removing it leaves the shared fixture site as it was for the other tests.
                    Assert.True(groupList.RemoveEntryList(new List<int> { 4 }, out error), error);
                }
            }
            finally
            {
                mgr.Stop();
            }
        }

        /// <summary>
        /// An id out of range and an entry that is no number are refused by the list with their own message,
        /// and nothing goes to the site.
        /// </summary>
        [Theory]
        [InlineData("3,0", "@SAPR_OutOfRange")]
        [InlineData("3,x", "@SAPR_Inavlid_Range_Input")]
        public void BadEntriesAreRefusedWithTheirMessage(string text, string reasonKey)
        {
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            try
            {
                using (FrmSiteAccess form = new FrmSiteAccess(netCon))
                {
                    string error;
                    Assert.True(form.LoadSiteList());
                    AddRemoveList list = new AddRemoveList(CancellationToken.None,
                        form.LoadContext(FrmSiteAccess.UNIT_RESTRICTION, false, 1002, out error), new NtiSiteList(), true);
                    TextBox txtList = Field<TextBox>(list, "txtList");
                    ErrorProvider errProvider = Field<ErrorProvider>(list, "errProvider");
                    txtList.Text = text;
                    // The click handler is called directly, without a click on the button.
                    Call(list, "btnAddSave_Click", null, EventArgs.Empty);

                    // The message holds the allowed range 1..MAX_UR_ID. "3,0" fails on the 0 and
                    // "3,x" on the x; the whole list is refused, so 3 is not saved either.
                    string reason = string.Format(Translator.Lang.GetString(reasonKey), 1, CommonConfig.MAX_UR_ID);
                    string expected = string.Format(Translator.Lang.GetString("@SAPR_NoEntriesSaved"), reason);
                    Stopwatch watch = Stopwatch.StartNew();
                    // The check may finish after the handler returns, so messages are pumped for
                    // up to 5 s.
                    while (errProvider.GetError(txtList) != expected && watch.Elapsed.TotalSeconds < 5)
                        Application.DoEvents();
                    Assert.Equal(expected, errProvider.GetError(txtList));
                    lock (site.Host.Site.SyncRoot)
                        Assert.Empty(site.Host.Site.FindUnit(1002).RestrictedSites);
                }
            }
            finally
            {
                mgr.Stop();
            }
        }
    }
}
