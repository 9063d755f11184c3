#version 120
// Bildschirmfüllendes Viereck mit Texturkoordinate
void main()
{
    gl_TexCoord[0] = gl_MultiTexCoord0;
    gl_Position = ftransform();
}
