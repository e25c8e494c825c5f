// Page script of default.html: the functions that the program calls (External*, ActivateView, RefreshView,
// SetProVersion, setGlobalProperty, SetDefView, ...), each reading what the program sends, and the page's calls to the
// program's object "external". ChromBrowser binds it with CefSharp's RegisterJsObject and no options: the public
// instance methods, camel-cased, answering at once; a function handed over comes back as a callback.
var strings = {}, globals = {}, lists = {}, currentTab = 'overview', isPro = false;

function el(id) { return document.getElementById(id); }
function str(id) { return strings[id] || id; }
function text(id, value) { el(id).textContent = value == null ? '' : value; }
function parse(json) { return json ? JSON.parse(json) : null; }

function LoadStrings(lng) {
    strings = {};
    ['default', lng].forEach(function (l) {
        var table = parse(external.getCoreStringTableAsJson(l, 'global'));
        if (table) table.StringTable.forEach(function (s) { strings[s.Id] = s.Value; });
    });
    var nodes = document.querySelectorAll('[data-str]');
    for (var i = 0; i < nodes.length; i++) if (strings[nodes[i].getAttribute('data-str')]) nodes[i].textContent = strings[nodes[i].getAttribute('data-str')];
}

function InitPage() {
    LoadStrings(external.getCurrentLanguage());
    (parse(external.getListOfSupportedLanguages()) || []).forEach(function (l) {
        var o = document.createElement('option'); o.value = l.CultureName; o.textContent = str(l.ResourceData); o.selected = l.IsCurrent;
        el('language').appendChild(o);
    });
    el('autoUpdate').value = external.getAutoUpdateMode();
    text('version', external.getVersionInfo());
    var scan = parse(external.getLastScanInfo(false));
    if (scan) { text('outdatedCount', scan.CountOfOutdatedProducts); ExternalUpdateScanTimeValues(scan.TimeInfo); }
    ActivateTab(location.hash ? location.hash.substring(1) : 'overview');
    ExternalRefreshWindowsUpdateState();
    external.scanApplications(true);
}

function ActivateTab(tab) {
    currentTab = tab;
    var views = document.querySelectorAll('.view');
    for (var i = 0; i < views.length; i++) views[i].className = views[i].id === tab ? 'view active' : 'view';
    RefreshView();
}

// A tab asks for its list; the program's answer (External*) only shows it.
function RefreshView() {
    if (currentTab === 'overview' || currentTab === 'applications') external.getListOfOutdatedApplicationsAsync();
    if (currentTab === 'drivers') external.getListOfAllDrivers();
    if (currentTab === 'activity') external.getListOfDiaryEntries();
}
function ActivateView() { ActivateTab(currentTab); }
function SetDefView() { ActivateTab('overview'); }
function SetProVersion(pro) { isPro = String(pro).toLowerCase() === 'true'; el('pro').textContent = isPro ? 'PRO' : ''; }
function SetLanguage(lng) { LoadStrings(lng); }
function ChangeLanguage(lng) { LoadStrings(external.changeLanguageSetting(lng)); }
function setGlobalProperty(json) { var p = parse(json); globals[p.Name] = p.Value; }
function endMove() { }
function showFreeToPaidOverview(show) { Notify(str('global.mainwindow.panelAd.buyprobtn.title')); }
function showVersionUpdateOverlay() { ExternalDisplayOverlayNotification(parse(external.getVersionUpdateData())); }
function ShowLicenseResult(result) { Notify(String(result)); }
function UpdateAll() { external.sendProductUpdateAllCommand(JSON.stringify(lists.outdatedList || [])); }

function Notify(message, time) { var n = el('notification'); n.className = ''; n.textContent = message; n.style.display = 'block'; setTimeout(function () { n.style.display = 'none'; }, time || 5000); }
function ExternalDisplayTimedText(n) { Notify(n.Text || str(n.ResourceId), n.Time); }
function ExternalDisplayOverlayNotification(n) { Notify([n.Title, n.Text].join(' ')); }
function ExternalSetErrorState(error) { var n = el('notification'); n.className = 'error'; n.textContent = str('global.error.General') + ' (' + error + ')'; n.style.display = 'block'; }
function ExternalSetProgress(value) { el('progressBar').style.width = value + '%'; }
function ExternalSetProgressText(id) { text('progressText', str(id)); }
function ExternalScanStarted(pageId) { ExternalSetProgress(0); ExternalSetProgressText('overview.scanning'); }
function ExternalAsyncScanFinished() { text('progressText', ''); }
function ExternalScanCompleted() { RefreshView(); }
function ExternalBeginScanApplication() { external.scanApplications(false); }
function ExternalUpdateScanTimeValues(t) { ShowTime('scanTime', t); }
function ExternalUpdateDriverScanTimeValues(t) { ShowTime('driverScanTime', t); }
function ShowTime(id, t) { text(id, (t.LastTimeSpanUnit === 1 ? '' : t.LastTimeSpanValue + ' ') + str('overview.unit.' + t.LastTimeSpanUnit)); }
function ExternalUpdateGlobalApplicationState(count) { text('outdatedCount', count); }
function ExternalRefreshOutdatedCountInView() { text('outdatedCount', external.getCountOfOutdatedApplications()); }
function ExternalCountOfRunningJobs(count) { globals.runningJobs = count; }
function ExternalShowUpdateAllButton() { el('updateAll').style.display = ''; }
function ExternalHideUpdateAllButton() { el('updateAll').style.display = 'none'; }
function ExternalGotoAnchor(anchor) { ActivateTab(anchor); }
function ExternalShowFeedback() { Notify(str('navigation.feedbackUrl')); }
function ExternalRefreshActivity() { if (currentTab === 'activity') external.getListOfDiaryEntries(); }
function ExternalRefreshWindowsUpdateState() { text('windowsUpdateState', external.getWindowsUpdateState() ? str('global.on') : str('global.off')); }
function ExternalRequestForCloseForSelfUpdate() { external.closeAndUpdate(null); }

// Product lists: the program sends Product objects; a row is keyed by the product's UniqueId, the id of its job events.
function ShowProducts(table, list, commands) {
    lists[table] = list || [];
    el(table).innerHTML = '';
    lists[table].forEach(function (p) {
        var tr = el(table).insertRow();
        tr.setAttribute('data-id', p.UniqueId);
        [p.DisplayName, p.DisplayVersion, p.LatestProductVersion, ''].forEach(function (c) { tr.insertCell().textContent = c == null ? '' : c; });
        (commands || []).forEach(function (cmd) {
            var b = document.createElement('button'); b.textContent = str('applications.' + cmd);
            b.onclick = function () { external.sendProductCommand(cmd, JSON.stringify(p)); };
            tr.insertCell().appendChild(b);
        });
    });
}
function Rows(id) { return Array.prototype.filter.call(document.querySelectorAll('tr[data-id]'), function (tr) { return tr.getAttribute('data-id') === id; }); }
function SetState(id, state) { Rows(id).forEach(function (tr) { tr.cells[3].textContent = state; }); }
function ExternalShowOutdatedProducts(list) { ShowProducts('outdatedList', list, ['update', 'remove']); text('outdatedCount', lists.outdatedList.length); }
function ExternalShowManagedProducts(list) { ShowProducts('applicationList', list, ['remove']); }
function ExternalUpdateListOfApplication(list) { ExternalShowManagedProducts(list); }
function ExternalShowDrivers(data) { ShowProducts('driverList', data && data.Items || data); if (data && data.ScanInfo) ShowTime('driverScanTime', data.ScanInfo.TimeInfo); }
function ExternalSetProductActionState(s) { SetState(s.id, str('applications.state.' + s.state) + (s.progress == null ? '' : ' ' + s.progress + '%')); }
function ExternalUpdateProductState(job) { if (job.ErrorMessage) SetState(job.ObjectId, job.ErrorMessage); }
function ExternalSetProductUptodate(s) {
    Rows(s.id).forEach(function (tr) { tr.cells[1].textContent = s.newProduct.DisplayVersion; tr.cells[3].textContent = str('applications.state.16'); });
}
// The product's job runs under a new id: later commands for the product carry that id.
function ExternalUpdateProductGuid(g) {
    for (var t in lists) lists[t].forEach(function (p) { if (p.Guid === g.OldGuid) p.Guid = g.NewGuid; });
}
// Signals the page shows nothing for: the program shows their message itself, or the row's state follows.
function ExternalUpdateProductInstallInfo(info) { }
function ExternalDriverScanFinished() { }
function ExternalDriverEnableUpdateButton() { }
function ExternalDriverUpdateFinished(result) { external.getListOfAllDrivers(); }
function ExternalDriverUpdateFinishedWithError() { }

// The diary: DiaryEntry objects, newest first.
function DiaryRow(e, atTop) {
    var li = document.createElement('li');
    li.textContent = [new Date(parseInt(/\d+/.exec(e.EntryDateTime)[0], 10)).toLocaleString(), str('activity.type.' + e.EntryType), e.Product, e.Version, e.OtherVersion].join(' ');
    el('diary').insertBefore(li, atTop ? el('diary').firstChild : null);
}
function ExternalShowDiary(list) { el('diary').innerHTML = ''; (list || []).forEach(function (e) { DiaryRow(e); }); }
function ExternalAddNewDiaryEntry(list) { (list || []).forEach(function (e) { DiaryRow(e, true); }); }
