<%@ Page Language="C#" Inherits="ZYHISBLLSBK.SubPageSetting.AbstractReadCardSubPage2" %>
<!DOCTYPE html>
<html>
<head><title>OA</title><%= ResponseCommStr %></head>
<body></body>
</html>
