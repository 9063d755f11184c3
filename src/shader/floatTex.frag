#version 120
// Einkanalige Textur als Grauwert
uniform sampler2D tex;

void main()
{
    float v = texture2D(tex, gl_TexCoord[0].st).r;
    gl_FragColor = vec4(v, v, v, 1.0);
}
