// Page script of default.html: the functions that the program calls (External*, ActivateView, RefreshView,
// SetProVersion, setGlobalProperty, SetDefView, ...) and the page's calls to the program's object "external".
var strings = {}, globals = {}, currentTab = 'overview', isPro = false;

function el(id) { return document.getElementById(id); }
function parse(data) { try { return typeof data === 'string' ? JSON.parse(data) : data; } catch (e) { return data; } }
function str(id) { return strings[id] || id; }

function LoadStrings(lng) {
    strings = {};
    ['default', lng].forEach(function (l) {
        var table = parse(external.GetCoreStringTableAsJson(l, 'global'));
        if (table && table.StringTable) table.StringTable.forEach(function (s) { strings[s.Id] = s.Value; });
    });
    var nodes = document.querySelectorAll('[data-str]');
    for (var i = 0; i < nodes.length; i++) if (strings[nodes[i].getAttribute('data-str')]) nodes[i].textContent = strings[nodes[i].getAttribute('data-str')];
}

function InitPage() {
    var lng = (/lng=([^&]*)/.exec(location.search) || [])[1] || 'en-US';
    LoadStrings(lng);
    var languages = parse(external.GetListOfSupportedLanguages()) || [];
    languages.forEach(function (l) {
        var o = document.createElement('option'); o.value = l.CultureName; o.textContent = str(l.ResourceData); o.selected = l.IsCurrent;
        el('language').appendChild(o);
    });
    el('autoUpdate').value = external.GetAutoUpdateMode();
    el('version').textContent = external.GetVersionInformation();
    ActivateTab(location.hash ? location.hash.substring(1) : 'overview');
    ExternalRefreshWindowsUpdateState();
}

function ActivateTab(tab) {
    currentTab = tab;
    var views = document.querySelectorAll('.view');
    for (var i = 0; i < views.length; i++) views[i].className = views[i].id === tab ? 'view active' : 'view';
    RefreshView();
}

function ActivateView() { ActivateTab(currentTab); }
function RefreshView() {
    if (currentTab === 'applications') external.GetListOfOutdatedApplicationsAsync();
    if (currentTab === 'activity') external.GetListOfDiaryEntries();
}
function SetDefView() { ActivateTab('overview'); }
function SetProVersion(pro) { isPro = String(pro).toLowerCase() === 'true'; el('pro').textContent = isPro ? 'PRO' : ''; }
function SetLanguage(lng) { LoadStrings(lng); }
function ChangeLanguage(lng) { external.ChangeLanguageSetting(lng); LoadStrings(lng); }
function setGlobalProperty(name, value) { globals[name] = value; }
function endMove() { }
function showFreeToPaidOverview(show) { ExternalDisplayTimedText(str('global.mainwindow.panelAd.buyprobtn.title')); }
function showVersionUpdateOverlay(data) { ExternalDisplayOverlayNotification(external.GetVersionUpdateData()); }
function ShowLicenseResult(result) { ExternalDisplayTimedText(String(result)); }
var products = [];
function UpdateAll() { external.SendProductUpdateAllCommand(JSON.stringify(products)); }

function ExternalDisplayTimedText(text) { var n = el('notification'); n.className = ''; n.textContent = text; n.style.display = 'block'; setTimeout(function () { n.style.display = 'none'; }, 5000); }
function ExternalDisplayOverlayNotification(data) { var d = parse(data); ExternalDisplayTimedText(d && d.Text ? d.Text : String(data)); }
function ExternalSetErrorState(error) { var n = el('notification'); n.className = 'error'; n.textContent = str('global.error.General') + ' (' + error + ')'; n.style.display = 'block'; }
function ExternalSetProgress(value) { el('progressBar').style.width = value + '%'; }
function ExternalSetProgressText(text) { el('progressText').textContent = text; }
function ExternalScanStarted() { ExternalSetProgressText(str('overview.scanning')); }
function ExternalScanCompleted() { ExternalSetProgressText(''); RefreshView(); }
function ExternalBeginScanApplication() { external.GetListOfOutdatedApplicationsAsync(); }
function ExternalAsyncScanFinished(data) { ExternalUpdateListOfApplication(data); }
function ExternalUpdateScanTimeValues(data) { el('scanTime').textContent = data; }
function ExternalUpdateDriverScanTimeValues(data) { el('driverScanTime').textContent = data; }
function ExternalRefreshOutdatedCountInView(count) { el('outdatedCount').textContent = count; }
function ExternalCountOfRunningJobs(count) { globals.runningJobs = count; }
function ExternalShowUpdateAllButton() { el('updateAll').style.display = ''; }
function ExternalHideUpdateAllButton() { el('updateAll').style.display = 'none'; }
function ExternalGotoAnchor(anchor) { ActivateTab(anchor); }
function ExternalShowOutdatedProducts() { ActivateTab('applications'); }
function ExternalShowManagedProducts() { ActivateTab('applications'); external.GetListOfApplicationsAsync(); }
function ExternalShowDrivers() { ActivateTab('drivers'); }
function ExternalShowDiary() { ActivateTab('activity'); }
function ExternalShowFeedback() { ExternalDisplayTimedText(str('navigation.feedbackUrl')); }
function ExternalRefreshActivity() { if (currentTab === 'activity') external.GetListOfDiaryEntries(); }
function ExternalRefreshWindowsUpdateState() { el('windowsUpdateState').textContent = external.GetWindowsUpdateState() ? str('global.on') : str('global.off'); }
function ExternalRequestForCloseForSelfUpdate() { external.CloseAndUpdate(null); }
function ExternalUpdateGlobalApplicationState(state) { globals.applicationState = state; }

function Row(table, id, cells, actions) {
    var tr = el(id) || document.createElement('tr');
    tr.id = id; tr.innerHTML = '';
    cells.forEach(function (c) { var td = document.createElement('td'); td.textContent = c == null ? '' : c; tr.appendChild(td); });
    (actions || []).forEach(function (a) { var b = document.createElement('button'); b.textContent = str(a.text); b.onclick = a.run; tr.appendChild(b); });
    el(table).appendChild(tr);
}
function ExternalUpdateListOfApplication(data) {
    var list = parse(data) || {}, items = list.Applications || list;
    el('applicationList').innerHTML = '';
    products = items.forEach ? items : [];
    products.forEach(function (p) {
        Row('applicationList', 'p_' + p.Guid, [p.Name, p.InstalledVersion, p.AvailableVersion, p.State], [
            { text: 'applications.update', run: function () { external.SendProductCommand('update', JSON.stringify(p)); } },
            { text: 'applications.uninstall', run: function () { external.SendProductCommand('remove', JSON.stringify(p)); } }]);
    });
}
function ExternalUpdateProductState(guid, state) { var r = el('p_' + guid); if (r) r.cells[3].textContent = state; }
function ExternalSetProductActionState(guid, state) { ExternalUpdateProductState(guid, state); }
function ExternalSetProductUptodate(guid) { var r = el('p_' + guid); if (r) r.parentNode.removeChild(r); }
function ExternalUpdateProductGuid(oldGuid, newGuid) { var r = el('p_' + oldGuid); if (r) r.id = 'p_' + newGuid; }
function ExternalUpdateProductInstallInfo(data) { var p = parse(data); if (p && p.Guid) ExternalUpdateProductState(p.Guid, p.State); }
function ExternalUpdateJobState(data) { var j = parse(data); if (j && j.ProductGuid) ExternalUpdateProductState(j.ProductGuid, j.State); }
function ExternalDriverScanFinished(data) {
    el('driverList').innerHTML = '';
    (parse(data) || []).forEach(function (d) { Row('driverList', 'd_' + d.Id, [d.Name, d.Version, d.State]); });
}
function ExternalDriverEnableUpdateButton(enable) { globals.driverUpdate = enable; }
function ExternalDriverUpdateFinished(data) { ExternalDisplayTimedText(str('driver.notification.endUpdate')); }
function ExternalDriverUpdateFinishedWithError(data) { ExternalSetErrorState(str('driver.notification.updateError')); }
function ExternalAddNewDiaryEntry(data) {
    var e = parse(data) || {}, li = document.createElement('li');
    li.textContent = [e.Date, e.Name, e.Text].join(' ');
    el('diary').insertBefore(li, el('diary').firstChild);
}
