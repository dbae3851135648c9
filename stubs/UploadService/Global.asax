<%@ Application Language="C#" %>
<script runat="server">
    // The ports come from the start (stubs/UploadService/run); none set: no rewrite.
    void Application_Start(object sender, EventArgs e)
    {
        NorteNor.OuterPortReflector.portNumSource = Environment.GetEnvironmentVariable("PORT_SOURCE") ?? "";
        NorteNor.OuterPortReflector.portNumDest = Environment.GetEnvironmentVariable("PORT_DEST") ?? "";
    }
</script>
