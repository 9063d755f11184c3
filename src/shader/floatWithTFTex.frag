#version 120
// Einkanalige Textur, abgebildet durch die Transferfunktion
uniform sampler2D tex;
uniform sampler1D tfTex;

void main()
{
    gl_FragColor = texture1D(tfTex, texture2D(tex, gl_TexCoord[0].st).r);
}
