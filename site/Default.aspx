<%@ Page Language="C#" Inherits="IXLETIX.Site.DefaultPage" %>
<!DOCTYPE html>
<html>
<head><title>OA</title><%= ResponseCommStr %></head>
<body></body>
</html>
