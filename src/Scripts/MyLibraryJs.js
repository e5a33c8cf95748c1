// The module's client script, on jQuery and Kendo UI Core: MyLibraryJs.JqPluginExt opens and closes
// the editor's Kendo window, and the pager draws the page links of a div with PageIndex, PageSize,
// ItemsCount and SelectedIndex attributes.
var MyLibraryJs = {
    JqPluginExt: {
        /** Opens url in a modal Kendo window. */
        fnKendoWindowOpen: function (url, title) {
            $('<div/>').kendoWindow({
                title: title, content: url, iframe: true, modal: true, width: '90%', height: '70%',
                deactivate: function () { this.destroy(); }
            }).data('kendoWindow').center().open();
        },
        /** Closes the open Kendo windows. */
        fnKendoWindowClose: function () {
            $('.k-window-content').each(function () { $(this).data('kendoWindow').close(); });
        }
    }
};

// A link per page: the current address with pageIndex=N, less selectedIndex and WIN.
$(function () {
    $('[PageIndex]').each(function () {
        var div = $(this), index = +div.attr('PageIndex'), pages = Math.ceil(div.attr('ItemsCount') / div.attr('PageSize'));
        var query = location.search.replace(/[?&](pageIndex|selectedIndex|WIN)=[^&]*/gi, '').replace(/^&/, '?');
        for (var i = 0; i < pages; i++)
            div.append(i === index ? $('<b/>').text(i + 1) : $('<a/>').attr('href', (query ? query + '&' : '?') + 'pageIndex=' + i).text(i + 1), ' ');
    });
});
